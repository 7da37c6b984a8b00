/*
 * Wraps one variant of a document as a checkable list entry: it exposes the variant's name,
 * reports check-state changes through IsCheckedChanged, and asks the repository once whether the
 * variant has component variations.
 */
using System;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Common
{
    public class VariantSelectorItemViewModel : ViewModelBase
    {
        private readonly IVariant variant;
        private readonly IVariantManagerDocument document;
        private readonly IVariantManagerRepository repository;
        private bool isChecked;
        /// <summary>
        /// Null until HasChanges is first read; after that it holds the repository's answer, and
        /// nothing here resets it, so later repository changes are not reflected.
        /// </summary>
        private bool? hasChanges;

        public VariantSelectorItemViewModel(IVariantManagerDocument document, IVariant variant, IVariantManagerRepository repository, IMessenger messenger)
            : base(messenger)
        {
            this.variant = variant;
            this.document = document;
            this.repository = repository;
        }

        public bool IsChecked
        {
            get => isChecked;
            // The raise is handed to SetAndRun instead of being invoked directly, and the handler
            // receives the new value.
            set => SetAndRun(ref isChecked, value, () => { this.IsCheckedChanged?.Invoke(this, value); });
        }

        public bool HasChanges
        {
            get
            {
                if (!hasChanges.HasValue)
                {
                    hasChanges = repository.HasComponentVariations(this.document, this.variant);
                }

                return hasChanges.Value;
            }
        }

        public event EventHandler<bool> IsCheckedChanged;

        public string Name => variant?.Name;

        public IVariant GetSourceObject()
        {
            return variant;
        }
    }
}
