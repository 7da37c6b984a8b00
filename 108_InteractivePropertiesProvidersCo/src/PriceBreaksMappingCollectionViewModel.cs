/*
 * View model for a grid that edits price-break mappings, where each row pairs a quantity with a
 * table column. Setting DataSource rebuilds Items from the source's entries, sorted by quantity.
 * Adding and deleting rows goes through commands: deletions also remove the mapping from
 * DataSource by quantity, and new rows are built with the same DataSource. Grid cell validation
 * commands check quantities and columns against the current rows. Items is kept sorted by quantity
 * on load, on add, and whenever a row's Quantity changes.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ComponentSync.Core.Configuration;
using ComponentSync.Server.Resources;
using DevExpress.Mvvm;
using InteractiveProperties.Providers.ComponentSync.DataModel;

namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels
{
    public class PriceBreaksMappingCollectionViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase
    {
        #region Properties

        private PriceBreakItemMappingCollection dataSource;
        public PriceBreakItemMappingCollection DataSource
        {
            get => dataSource;
            set
            {
                // SetAndRun runs RefreshItems, so the rows are rebuilt from the assigned
                // collection.
                SetAndRun(ref dataSource, value, RefreshItems);
            }
        }

        public Melnotro.Controls.Wpf.ObservableItemsCollection<PriceBreakMappingItemViewModel> Items { get; }

        private Melnotro.Controls.Wpf.ObservableCollectionEx<TableColumnInfo> availableColumns;
        public Melnotro.Controls.Wpf.ObservableCollectionEx<TableColumnInfo> AvailableColumns
        {
            get => availableColumns;
            set => Set(ref availableColumns, value);
        }

        private PriceBreakMappingItemViewModel currentItem;
        public PriceBreakMappingItemViewModel CurrentItem
        {
            get => currentItem;
            set => Set(ref currentItem, value);
        }

        public ICommand AddItemCommand { get; }
        public ICommand DeleteItemCommand { get; }

        public ICommand ValidateQuantityCommand { get; }
        public ICommand ValidateColumnCommand { get; }

        #endregion Properties

        public PriceBreaksMappingCollectionViewModel()
        {
            Items = [];
            // Items is created once and never replaced, so this single subscription keeps the list
            // re-sorted for the view model's lifetime.
            Items.ItemChanged += OnItemChanged;

            AddItemCommand = new DelegateCommand(AddItem);
            DeleteItemCommand = new DelegateCommand<object>(DeleteItem, CanDeleteItem);
            ValidateQuantityCommand = new Melnotro.Controls.Wpf.RelayCommand<Melnotro.Controls.Wpf.GridCellValidationParameters>(ValidateQuantity);
            ValidateColumnCommand = new Melnotro.Controls.Wpf.RelayCommand<Melnotro.Controls.Wpf.GridCellValidationParameters>(ValidateColumn);
        }


        #region Implementation

        private void AddItem()
        {
            // Picks a quantity above every existing one. For example, existing quantities 2 and 25
            // give 25 * 10 = 250. An empty list gives 10, and a highest quantity of 0 still gives
            // Math.Max(10, 0) = 10.
            var quantity = Items.Any() ? Math.Max(10, Items.Max(pb => pb.Quantity) * 10) : 10;
            var item = new PriceBreakMappingItemViewModel(dataSource, quantity);
            // Adding, re-sorting and selecting happen while Items has its change events
            // suppressed.
            using (Items.DeclareSuppressChangeEventsBlock())
            {
                Items.Add(item);
                Items.Sort(priceBreak => priceBreak.Quantity);
                CurrentItem = item;
            }
        }

        private void DeleteItem(object param)
        {
            if (param is not null)
            {
                // The command parameter must be an IList of SelectedGridItem. A null parameter
                // does nothing, and any other type fails the cast.
                foreach (Melnotro.Controls.Wpf.SelectedGridItem selectedItem in (System.Collections.Generic.IList<Melnotro.Controls.Wpf.SelectedGridItem>)param)
                {
                    var item = (PriceBreakMappingItemViewModel)selectedItem.Item;
                    Items.Remove(item);
                    // Removes the mapping from the model by quantity, so the row's quantity must
                    // still match the stored key.
                    DataSource.RemoveMapping(item.Quantity);
                }
            }
        }

        private bool CanDeleteItem(object param)
        {
            // A null parameter makes the ?. result null, and null > 0 is false, so the command is
            // disabled with no selection.
            return ((System.Collections.Generic.IList<Melnotro.Controls.Wpf.SelectedGridItem>)param)?.Count > 0;
        }

        private void RefreshItems()
        {
            // A null DataSource leaves newItems null, which becomes an empty list below.
            var newItems = DataSource?.Items.OrderBy(priceBreak => priceBreak.Quantity)
                                            .Select(priceBreak => new PriceBreakMappingItemViewModel(DataSource, priceBreak.Quantity, priceBreak.ColumnName))
                                            .ToList();

            using (Items.DeclareSuppressChangeEventsBlock())
            {
                Items.ReplaceAll(newItems ?? []);
            }
        }

        private void ValidateQuantity(Melnotro.Controls.Wpf.GridCellValidationParameters args)
        {
            // Validation is skipped when there are no rows or no row is being edited.
            if (Items.Count == 0 || CurrentItem is null)
                return;

            var quantity = Convert.ToInt32(args.Value);
            if (quantity < 2)
            {
                args.IsValid = false;
                args.ErrorContent = LocalizedStrings.PriceBreaksMappingEditor_Error_QuantityMustBeGreaterThenOne;
                return;
            }

            // Compares against the other rows only, by reference. With rows 10 and 100, editing
            // the 100 row to 10 is rejected, while leaving it at 100 passes.
            if (Items.Any(item => quantity == item.Quantity && !ReferenceEquals(item, CurrentItem)))
            {
                args.IsValid = false;
                args.ErrorContent = LocalizedStrings.PriceBreaksMappingEditor_Error_NonUniqueQuantity;
            }
        }

        private void ValidateColumn(Melnotro.Controls.Wpf.GridCellValidationParameters args)
        {
            if (Items.Count == 0 || CurrentItem is null)
                return;

            var value = args.Value as TableColumnInfo;
            // Fails when the value is not a TableColumnInfo or its column name is null, empty or
            // whitespace.
            if (string.IsNullOrWhiteSpace(value?.ColumnName))
            {
                args.IsValid = false;
                args.ErrorContent = LocalizedStrings.PriceBreaksMappingEditor_Error_ColumnMustBeSpecified;
            }
        }

        private void OnItemChanged(object sender, Melnotro.Controls.Wpf.ItemPropertyChangedEventArgs<PriceBreakMappingItemViewModel> args)
        {
            // Only Quantity edits re-sort, which keeps Items ordered the same way as RefreshItems
            // and AddItem.
            if (args.PropertyName == nameof(PriceBreakMappingItemViewModel.Quantity))
            {
                using (Items.DeclareSuppressChangeEventsBlock())
                {
                    Items.Sort(item => item.Quantity);
                }
            }
        }

        #endregion Implementation
    }
}
