using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using DevExpress.Data.Extensions;

namespace InteractiveProperties.LibraryMigrator.View.ViewModels;

/// <summary>
///     Base ViewModel for collection of <see cref="ViewModelWrapperGroupEditCollection{IWrapperGroupEdit}" />
/// </summary>
/// <typeparam name="TCollection">
///     Specific collection that is used for GridEditor (Either
///     <see cref="ViewModelWrapperGroupEditCollection{IWrapperGroupEdit}" /> or its derivative)
/// </typeparam>
/// <typeparam name="TItem">Specific item contained in GridEditor (Derivative of <see cref="IWrapperGroupEdit" />)</typeparam>
public abstract partial class BaseWrapperGroupEditCollectionViewModel<TCollection, TItem>
    : INotifyPropertyChanged where TCollection : ViewModelWrapperGroupEditCollection<TItem> where TItem : class, IWrapperGroupEdit<TItem>
{
    /// <summary>
    ///     Base view-model of the property view
    /// </summary>
    protected readonly IViewModel ViewModel;

    /// <summary>
    /// Selection keys saved by SaveSelectedItems, so selection can be restored after the item
    /// collection is rebuilt.
    /// </summary>
    private readonly HashSet<string> selectedItems = new();

    private RelayCommand addItemCommand;

    private TItem currentItem;
    private RelayCommand deleteItemCommand;
    private RelayCommand editItemCommand;
    private TCollection items;

    private bool showPanelDetails;

    /// <summary>
    ///     Default constructor
    /// </summary>
    /// <param name="viewModel">Base view-model of the property view</param>
    protected BaseWrapperGroupEditCollectionViewModel(IViewModel viewModel)
    {
        // Panel details start shown. ShowPanelDetails still also requires HasItems.
        ViewModel = viewModel;
        showPanelDetails = true;
    }

    /// <summary>
    ///     Is in the changing process
    /// </summary>
    protected bool IsChanging { get; set; }

    /// <summary>
    ///     All of items are editable or not
    /// </summary>
    /// <value>Always true in default implementation</value>
    public virtual bool IsItemEditable => true;

    /// <summary>
    ///     List of items associated with GridEditor
    /// </summary>
    /// <remarks>
    ///     The implementation will the lazy-load the items when accessing for the first time. The underlined collection will
    ///     be returned if the MultiSelectionMode is <b>false</b>, otherwise merged collection will be returned.
    /// </remarks>
    public TCollection Items => GetItemCollection();

    /// <summary>
    ///     Get the command for adding new item to the collection
    /// </summary>
    public ICommand AddItemCommand =>
        addItemCommand ??= new RelayCommand(AddItem, CanAddItem, nameof(AddItemCommand), ViewModel);

    /// <summary>
    ///     Get the command for deleting the selected items in the collection
    /// </summary>
    public ICommand DeleteItemCommand =>
        deleteItemCommand ??= new RelayCommand(DeleteItem, CanDeleteItem, nameof(DeleteItemCommand), ViewModel);

    /// <summary>
    ///     Get the command for editing the selected item in the collection
    /// </summary>
    public ICommand EditItemCommand =>
        editItemCommand ??= new RelayCommand(EditItem, CanEditItem, nameof(EditItemCommand), ViewModel);

    /// <summary>
    ///     Event occurred when a property is changed
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    ///     Suspend all the commands
    /// </summary>
    public void SuspendCommands()
    {
        // Only commands already created are suspended. A command created later by its property
        // getter starts unsuspended.
        addItemCommand?.Suspend();
        editItemCommand?.Suspend();
        deleteItemCommand?.Suspend();
    }

    /// <summary>
    ///     Resume all the commands
    /// </summary>
    public void ResumeCommands()
    {
        addItemCommand?.Resume();
        editItemCommand?.Resume();
        deleteItemCommand?.Resume();
    }

    /// <summary>
    ///     In the changing process
    /// </summary>
    public bool IsEditing
    {
        get
        {
            // Reports editing while DeleteItem is removing rows, while the current item is
            // editing, or while the collection is editing.
            if (IsChanging)
            {
                return true;
            }
            if (CurrentItem is IEditingObject { IsEditing: true })
            {
                return true;
            }
            // Reads the field, not Items, so the check never triggers a lazy load.
            return items?.IsEditing ?? false;
        }
    }

    /// <summary>
    ///     Contain items or not
    /// </summary>
    public bool IsItems => items != null;

    /// <summary>
    ///     Current item
    /// </summary>
    public TItem CurrentItem
    {
        get
        {
            return currentItem;
        }
        set
        {
            currentItem = value;
            // No equality check, so every assignment re-queries command CanExecute and raises the
            // change notifications.
            CommandManager.InvalidateRequerySuggested();
            OnPropertyChanged(nameof(CurrentItem));
            OnCurrentItemChanged();
        }
    }

    /// <summary>
    ///     Show the details panel if the property value is true and there is at least one item in the collection.
    /// </summary>
    public bool ShowPanelDetails
    {
        get
        {
            return showPanelDetails && HasItems;
        }
        set
        {
            if (showPanelDetails != value)
            {
                showPanelDetails = value;
                OnPropertyChanged(nameof(ShowPanelDetails));
            }
        }
    }

    /// <summary>
    ///     Notify the property has been changed. You don't normally use this method
    /// </summary>
    public virtual void NotifyPropertiesChanged()
    {
        OnPropertyChanged(nameof(Items));
        // Reading Items lazy-loads the collection if it is not built yet.
        Items?.NotifyPropertiesChanged();

        OnPropertyChanged(nameof(HasItems));
        OnPropertyChanged(nameof(ShowPanelDetails));
    }

    /// <summary>
    ///     Dispose the items
    /// </summary>
    public void DisposeItems()
    {
        // Only ViewModelWrapperCollection instances are cleaned up, and the cached field is kept.
        if (items != null)
        {
            (items as ViewModelWrapperCollection<TItem>)?.Cleanup();
        }
    }

    /// <summary>
    ///     Clear all the items
    /// </summary>
    public void ClearItems()
    {
        // Items may build the collection only to clear its selection. Nulling the cache makes the
        // next Items access rebuild it.
        Items?.ClearSelectedItems();
        items = null;
    }

    /// <summary>
    ///     Save the selected items to the stored location
    /// </summary>
    public void SaveSelectedItems()
    {
        // Guarded on the field so saving never builds the collection. With no items, the previous
        // keys are kept.
        if (items != null)
        {
            selectedItems.Clear();
            foreach (var item in Items.SelectedItems)
            {
                selectedItems.Add(GetSelectedItemKey(item));
            }
        }
    }

    /// <summary>
    ///     Restore the selected items from the stored location
    /// </summary>
    public void RestoreSelectedItems()
    {
        // Runs only when nothing is selected, so an existing selection is never overridden.
        if (Items != null && Items.SelectedItems.Count == 0)
        {
            var selected = false;
            if (selectedItems.Any())
            {
                // Change events are suppressed while the batch is added, which keeps per-item
                // notifications quiet.
                using (Items.SelectedItems.DeclareSuppressChangeEventsBlock())
                {
                    foreach (var selectedItem in selectedItems)
                    {
                        // Keys match case-insensitively, and an item already selected is not added
                        // twice.
                        var param = Items.FirstOrDefault(p => string.Equals(GetSelectedItemKey(p), selectedItem, StringComparison.OrdinalIgnoreCase));
                        if (param != null && !Items.SelectedItems.Any(p => string.Equals(GetSelectedItemKey(p), GetSelectedItemKey(param), StringComparison.OrdinalIgnoreCase)))
                        {
                            Items.SelectedItems.Add(param);
                            selected = true;
                        }
                    }
                }
            }
            // If no saved key matched, the first item is selected instead. An empty collection
            // leaves the selection empty.
            if (!selected)
            {
                var firstSchObject = Items.FirstOrDefault();
                if (firstSchObject != null)
                {
                    Items.SelectedItems.Add(firstSchObject);
                }
            }
        }
    }

    /// <summary>
    ///     Get the key for the selected item. Used to store the selected items and restore later
    /// </summary>
    /// <param name="item">The selected item</param>
    /// <returns>A string value that uniquely identifies the selected item</returns>
    protected virtual string GetSelectedItemKey(TItem item)
    {
        // The default key requires the item to implement IBaseWrapper. Keys must stay stable
        // across rebuilds for restore to work.
        return (item as IBaseWrapper).SelectionKey.ToString();
    }

    /// <summary>
    ///     Get the single collection of items or the merged version depending on the multi-selection mode
    /// </summary>
    private TCollection GetItemCollection()
    {
        // The mode is read only on the first build. After MultiSelectionMode changes, RefreshItems
        // or ClearItems must run before Items reflects it.
        if (items != null)
        {
            return items;
        }
        items = ViewModel.MultiSelectionMode ? GetMergedItems() : GetItems();
        return items;
    }

    /// <summary>
    ///     Execute the action with wrapping in transaction when in multi-selection mode
    /// </summary>
    /// <param name="action">The action to execute</param>
    protected void ExecuteTrasactChanges(Action action)
    {
        // In multi-selection mode, the group update is bracketed on the first data object only.
        // With no data objects there, the action is not run.
        if (ViewModel.MultiSelectionMode)
        {
            var dataObject = ViewModel.DataObjects.FirstOrDefault();
            if (dataObject != null)
            {
                try
                {
                    dataObject.BeginGroupUpdate();
                    action();
                }
                finally
                {
                    // Runs in finally, so the group update is closed even if the action throws.
                    dataObject.EndGroupUpdate();
                }
            }
        }
        else
        {
            action();
        }
    }

    /// <summary>
    ///     A method to raise <see cref="PropertyChanged" /> event
    /// </summary>
    /// <param name="propertyName">Name of the property</param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    ///     When the CanEditItem return true, this method will be called when the command is activated
    /// </summary>
    /// <param name="param">The command parameters, could contain the SelectedGridItem list.</param>
    protected virtual void EditItem(object param)
    {
    }

    /// <summary>
    ///     Determine if the item can be editted
    /// </summary>
    /// <param name="param">The command parameters, could contain the SelectedGridItem list.</param>
    protected virtual bool CanEditItem(object param)
    {
        // The base always returns false, so Edit stays disabled unless an override says otherwise.
        return CanEditItemInternal(param);
    }

    /// <summary>
    ///     The basic check behavior for the CanEditItem
    /// </summary>
    /// <param name="param">CommandParameter from XAML</param>
    /// <returns>Always return false in default implementation</returns>
    protected bool CanEditItemInternal(object param)
    {
        return false;
    }

    /// <summary>
    ///     When the CanAddItem return true, this method will be called when the command is activated
    /// </summary>
    /// <param name="param">The command parameters, could contain the SelectedGridItem list.</param>
    private void AddItem(object param)
    {
        var itemParam = AddItem();

        // The collection is rebuilt before GetNewItem, so the new item is looked up in the fresh
        // collection.
        RefreshItems();

        var newItem = GetNewItem(itemParam);
        if (newItem != null)
        {
            // Replaces any selection with just the new item, which also becomes current.
            Items.ClearSelectedItems();
            Items.SelectedItems.Add(newItem);

            CurrentItem = newItem;
        }
    }

    /// <summary>
    ///     Determine if the item can be added
    /// </summary>
    /// <param name="param">The command parameters, could contain the SelectedGridItem list.</param>
    protected virtual bool CanAddItem(object param)
    {
        return CanAddItemInternal(param);
    }

    /// <summary>
    ///     The basic check behavior for the CanAddItem
    /// </summary>
    /// <param name="param">CommandParameter from XAML</param>
    /// <returns>Always return <b>true</b> in default implementation</returns>
    protected bool CanAddItemInternal(object param)
    {
        return true;
    }

    /// <summary>
    ///     Refresh the items
    /// </summary>
    protected void RefreshItems()
    {
        // Dropping the cache and notifying makes bindings re-read Items, which rebuilds through
        // GetItems or GetMergedItems.
        items = null;
        OnPropertyChanged(nameof(Items));

        OnPropertyChanged(nameof(HasItems));
        OnPropertyChanged(nameof(ShowPanelDetails));
    }

    /// <summary>
    ///     When the CanDeleteItem return true, this method will be called when the command is activated
    /// </summary>
    /// <param name="param">The command parameters which contains the <see cref="IList{SelectedGridItem}" /></param>
    protected virtual void DeleteItem(object param)
    {
        if (param is IEnumerable<SelectedGridItem> segments)
        {
            // The lowest index is taken before removal, while it still matches the grid rows.
            // Precondition: at least one segment.
            var selectedIndex = segments.Select(p => p.Index).Min();
            try
            {
                // Keeps IsEditing true during removal. It is reset in finally even if removal
                // throws.
                IsChanging = true;
                ExecuteTrasactChanges(() =>
                {
                    foreach (var segment in segments)
                    {
                        // Segments whose item is not IWrapperGroupEdit are skipped.
                        if (segment.Item is IWrapperGroupEdit item)
                        {
                            item.Remove();
                        }
                    }
                });

            }
            finally
            {
                IsChanging = false;
            }

            RefreshItems();

            // Selects the row just above the lowest deleted one. Example: deleting rows 3 and 5
            // selects row 2.
            if (Items.TryGetValue(selectedIndex - 1, out var selectedItem))
            {
                Items.ClearSelectedItems();
                Items.SelectedItems.Add(selectedItem);
            }
        }
    }

    /// <summary>
    ///     Determine if the item can be deleted
    /// </summary>
    /// <param name="param">The command parameters, could contain the SelectedGridItem list.</param>
    protected virtual bool CanDeleteItem(object param)
    {
        return CanDeleteItemInternal(param);
    }

    /// <summary>
    ///     The basic check behavior for the CanDeleteItem
    /// </summary>
    /// <param name="param">CommandParameter from XAML</param>
    /// <returns><b>true</b> if the parameter is a non-empty SelectedGridItem list</returns>
    protected bool CanDeleteItemInternal(object param)
    {
        // Only a concrete List counts. Any other enumerable disables Delete even though DeleteItem
        // accepts it.
        return param is List<SelectedGridItem> list && list.Any();
    }

    /// <summary>
    ///     Initialize the Items in GridEditor constructor
    /// </summary>
    /// <param name="collection">An implementation of the IPrimitivesCollection interface that contains the primitive list</param>
    protected void InitItems(TCollection collection)
    {
        // Installs a prebuilt collection and bypasses the lazy load. Null is rejected.
        if (collection == null)
        {
            throw new ArgumentNullException(nameof(collection));
        }

        items = collection;
    }

    /// <summary>
    ///     Notification for current item changed
    /// </summary>
    protected virtual void OnCurrentItemChanged()
    {
    }

    #region Abstract members

    /// <summary>
    ///     An abstract method to get GridEditorPrimitivesCollection for raw config
    /// </summary>
    /// <returns>An implementation of the GridEditorPrimitivesCollection interface that contains the primitives list</returns>
    protected abstract TCollection GetItems();

    /// <summary>
    ///     An abstract method to get merged GridEditorPrimitivesCollection
    /// </summary>
    /// <returns>An implementation of the GridEditorPrimitivesCollection interface that contains the primitives list</returns>
    protected abstract TCollection GetMergedItems();

    /// <summary>
    ///     Call Excute when click on Add button
    /// </summary>
    protected abstract object AddItem();

    /// <summary>
    ///     Get new item after added to collection
    /// </summary>
    /// <param name="itemParam">param when call Excute</param>
    /// <returns>new item</returns>
    protected abstract TItem GetNewItem(object itemParam);

    #endregion
}
