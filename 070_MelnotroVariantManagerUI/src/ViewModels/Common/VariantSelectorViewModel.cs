/*
 * Builds a checkable, filterable list of the document's variants, with an optional leading item
 * for the original base variant. Initialize fills Items, records each document variant in a lookup
 * map and installs FilterItems on ItemsView. ShowOriginalValue must be set before Initialize for
 * the origin item to appear. Check changes go through OnItemCheckedChanged, which keeps the origin
 * item checked once everything else is cleared. The owner listens for ChangesApplied and then
 * reads GetSelectedVariants or GetVariantState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Common
{
    public sealed class VariantSelectorViewModel : BaseItemsViewModel<VariantSelectorItemViewModel>
    {
        private readonly IVariantManagerRepository repository;
        private readonly IVariantManagerDocument document;
        /// <summary>
        /// Only document variants are recorded here. The origin item is never added, so
        /// GetVariantState does not see it.
        /// </summary>
        private readonly Dictionary<IVariant, VariantSelectorItemViewModel> variantsToSelectorsMap = new Dictionary<IVariant, VariantSelectorItemViewModel>();
        /// <summary>
        /// This may be null, in which case every document item starts checked.
        /// </summary>
        private readonly Func<IVariant, bool> itemStateFunc;


        /// <summary>
        /// This stays null unless ShowOriginalValue was true when Initialize ran.
        /// </summary>
        private VariantSelectorItemViewModel originVariant;
        private ICommand applyChangesCommand;
        private string searchText;
        private bool showOnlyVaried;
        private string description;
        private string showOnlyVariedDescription;
        private bool canShowOnlyVaried;
        private string applyDescription;
        private bool showOriginalValue;
        private string dialogType;

        public VariantSelectorViewModel(IVariantManagerRepository repository, IVariantManagerDocument document, IMessenger messenger, Func<IVariant, bool> itemStateFunc)
            : base(messenger)
        {
            this.repository = repository;
            this.document = document;
            this.itemStateFunc = itemStateFunc;
        }

        public event EventHandler ChangesApplied;

        public override void Initialize(object options = null)
        {
            // The origin item starts checked and goes first in Items.
            if (ShowOriginalValue)
            {
                originVariant = new VariantSelectorItemViewModel(document, repository.GetOriginalBaseVariant(document), repository, Messenger) { IsChecked = true };
                originVariant.IsCheckedChanged += OnItemCheckedChanged;
                Items.Add(originVariant);
            }

            foreach (VariantSelectorItemViewModel item in document.Variants.Select(variant => new VariantSelectorItemViewModel(document, variant, repository, Messenger)))
            {
                IVariant variantSource = item.GetSourceObject();
                // Add throws ArgumentException if the same variant occurs twice in
                // document.Variants.
                variantsToSelectorsMap.Add(variantSource, item);
                item.IsChecked = itemStateFunc?.Invoke(variantSource) ?? true;
                item.IsCheckedChanged += OnItemCheckedChanged;
                Items.Add(item);
            }

            ItemsView.Filter = FilterItems;

            base.Initialize(options);
        }


        /// <summary>
        /// When an uncheck leaves no item checked, the origin item is re-checked, and the origin
        /// item itself counts in that check. For example, with origin, A and B all checked, setting
        /// IsAllVariants to false clears origin, then A, then B. The last handler call then finds
        /// none checked and re-checks origin. That sequence assumes each IsChecked assignment
        /// raises IsCheckedChanged.
        /// </summary>
        private void OnItemCheckedChanged(object sender, bool value)
        {
            if (!value && originVariant != null)
            {
                if (Items.All(item => !item.IsChecked))
                {
                    originVariant.IsChecked = true;
                }
            }

            // Raised on every change so a bound select-all box follows the individual items.
            OnPropertyChanged(nameof(IsAllVariants));
        }

        public string DialogType
        {
            get => dialogType;
            set => Set(ref dialogType, value);
        }

        public string Description
        {
            get => description;
            set => Set(ref description, value);
        }

        public string ShowOnlyVariedDescription
        {
            get => showOnlyVariedDescription;
            set => Set(ref showOnlyVariedDescription, value);
        }

        public bool ShowOriginalValue
        {
            get => showOriginalValue;
            set => Set(ref showOriginalValue, value);
        }

        public bool CanShowOnlyVaried
        {
            get => canShowOnlyVaried;
            set => Set(ref canShowOnlyVaried, value);
        }

        public string ApplyDescription
        {
            get => applyDescription;
            set => Set(ref applyDescription, value);
        }

        /// <summary>
        /// No can-execute check is supplied, so applying is always possible, even with nothing
        /// selected.
        /// </summary>
        public ICommand ApplyChangesCommand => applyChangesCommand ?? (applyChangesCommand = new SimpleCommand(OnApplyChanges));

        public bool IsAllVariants
        {
            // With no items, All returns true.
            get => Items.All(x => x.IsChecked);
            set
            {
                foreach (VariantSelectorItemViewModel item in Items)
                {
                    item.IsChecked = value;
                }
            }
        }

        public bool ShowOnlyVaried
        {
            get => showOnlyVaried;
            // Refreshing the view re-runs FilterItems for every item.
            set => SetAndRun(ref showOnlyVaried, value, () => ItemsView.Refresh());
        }

        public string SearchText
        {
            get => searchText;
            set => SetAndRun(ref searchText, value, () => ItemsView.Refresh());
        }

        private bool FilterItems(object model)
        {
            VariantSelectorItemViewModel item = model as VariantSelectorItemViewModel;

            if (item is null)
            {
                return false;
            }

            // Items without changes are hidden while ShowOnlyVaried is set.
            if (showOnlyVaried && !item.HasChanges)
            {
                return false;
            }

            string searchTextLower = searchText?.ToLower();
            string itemNameLower = item.Name.ToLower();
            // notEmpty is true when the search text is null or empty, and then every remaining
            // item matches.
            bool notEmpty = string.IsNullOrEmpty(searchTextLower);

            // The match is a case-insensitive substring test, so "ba" matches "Base".
            return notEmpty || itemNameLower.Contains(searchTextLower);
        }

        private void OnApplyChanges()
        {
            ChangesApplied?.Invoke(this, System.EventArgs.Empty);
        }

        public IReadOnlyCollection<IVariant> GetSelectedVariants()
        {
            // This returns a new list, and it includes the origin base variant when its item is
            // checked.
            if (!ShowOnlyVaried)
            {
                return Items.Where(variant => variant.IsChecked)
                    .Select(variant => variant.GetSourceObject()).ToList();
            }

            // This applies the same changes-only rule as the filter, but ignores SearchText.
            // Checked items hidden by the search are still returned.
            return Items.Where(variant => variant.IsChecked && variant.HasChanges)
                .Select(variant => variant.GetSourceObject()).ToList();
        }

        public bool GetVariantState(IVariant variant)
        {
            // Unknown variants give false instead of throwing.
            return variantsToSelectorsMap.ContainsKey(variant) && variantsToSelectorsMap[variant].IsChecked;
        }
    }
}
