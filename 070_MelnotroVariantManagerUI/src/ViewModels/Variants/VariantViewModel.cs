/*
 * Wraps one variant as a grid column whose header shows the variant's name.
 */
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Variants
{
    /// <summary>
    /// One variant: a column of the variant grid.
    /// </summary>
    public class VariantViewModel : ViewModelBase
    {
        private readonly IVariant variant;

        public VariantViewModel(IVariant variant, IMessenger messenger) : base(messenger)
        {
            this.variant = variant;
        }

        public string Name => variant?.Name;

        public IVariant GetSourceObject() => variant;

        /// <summary>
        /// Called after a rename so bound headers read the name again; ToString returns the same
        /// name for plain-text display.
        /// </summary>
        public void UpdateName() => OnPropertyChanged(nameof(Name));

        public override string ToString() => Name;
    }
}
