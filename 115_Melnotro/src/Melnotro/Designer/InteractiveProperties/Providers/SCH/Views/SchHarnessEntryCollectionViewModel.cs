/*
 * Backs the editable entry list of one or more harness connectors. Items are read from the
 * connector's Entries property, while the merged view returns a collection built once from the
 * data objects. Adding calls AddEntry on every connector data object inside an update bracket and
 * returns null. The new entry is then taken as the last item, and it is selected later through the
 * dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Threading;

using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

using DevExpress.Data.Extensions;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

public class SchHarnessEntryCollectionViewModel
    : BaseSchWrapperGroupEditCollectionViewModel<SchHarnessEntryWrapperCollection, ISchHarnessEntry>
{
    #region Constructors

    public SchHarnessEntryCollectionViewModel(SchHarnessConnectorViewModel viewModel) : base(viewModel)
    {
        this.harnessConnectorViewModel = viewModel;
        this.groupHarnessEntry = new SchHarnessEntryWrapperCollection(ViewModel.DataObjects);
    }
    #endregion
    #region Overrides Methods

    protected override SchHarnessEntryWrapperCollection GetItems()
    {
        // The cast throws InvalidCastException if the property value is not a
        // SchHarnessEntryWrapperCollection.
        return (SchHarnessEntryWrapperCollection)ViewModel.GetPropertyValue(nameof(ISchHarnessConnector.Entries));
    }

    protected override SchHarnessEntryWrapperCollection GetMergedItems()
    {
        // Returns the collection built in the constructor, which is never refilled here.
        return this.groupHarnessEntry;
    }
    protected override object AddItem()
    {
        this.ViewModel?.BeginUpdate();

        try
        {
            foreach (SchHarnessConnectorDataObject dataObject in this.harnessConnectorViewModel.DataObjects)
            {
                dataObject.AddEntry();
            }
        }
        finally
        {
            this.ViewModel?.EndUpdate();
        }

        return null;
    }

    protected override void DeleteItem(object param)
    {
        this.ViewModel?.BeginUpdate();

        try
        {
            base.DeleteItem(param);
        }
        finally
        {
            this.ViewModel?.EndUpdate();
        }
    }

    protected override ISchHarnessEntry GetNewItem(object itemParam)
    {
        // Reads the entry at the last index, Count - 1. If the lookup fails, as it can on an empty
        // list, item stays at its default.
        Items.TryGetValue(Items.Count - 1, out ISchHarnessEntry item);

        // CurrentItem is set later, at Render priority, rather than right away. Without a running
        // application dispatcher it is never set, although the item is still returned.
        Application.Current?.Dispatcher?.BeginInvoke(DispatcherPriority.Render, new Action(() =>
        {
            this.CurrentItem = item;
        }));

        return item;
    }
    #endregion

    #region Data members
    private readonly SchHarnessConnectorViewModel harnessConnectorViewModel;
    private readonly SchHarnessEntryWrapperCollection groupHarnessEntry;
    #endregion
}
