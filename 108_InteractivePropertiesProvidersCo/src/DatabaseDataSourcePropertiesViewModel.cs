/*
 * Shows the properties of a selected database data source: its name in the title and a table
 * selector. The selector is created on the first data-object assignment and reused afterwards.
 * Each assignment points it at the current source, and OnReload then has it load its table list,
 * so an assignment must happen before a reload.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using ComponentSync.Core.Configuration;
using ComponentSync.Server.Resources;
using InteractiveProperties.Providers.ComponentSync.DataModel;
using System;
using System.ComponentModel;
using System.Linq;


namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels;

public class DatabaseDataSourcePropertiesViewModel : StrictlyTypedViewModel
{
    public override Type DataObjectType => typeof(DatabaseDataSourceDataObject);

    public override string DataObjectTypeDisplayName
    {
        get
        {
            if (DataObject is null)
            {
                return string.Empty;
            }

            return string.Format(LocalizedStrings.DatabaseDataSourceProperties_Title_0Database, DataObject.DatabaseDataSource.Name);
        }
    }

    public DatabaseDataSourceDataObject DataObject => DataObjects.OfType<DatabaseDataSourceDataObject>().FirstOrDefault();
    public override void OnDataObjectAssigned(IDataObject dataObject)
    {
        base.OnDataObjectAssigned(dataObject);

        if (DataObject == null)
        {
            return;
        }

        // ??= keeps one selector for this view model's lifetime. SetDatabaseDataSource then moves
        // its event subscriptions to the new source and clears its cached tables so the next
        // reload loads them again.
        DatabaseDataSourceTableSelectorViewModel ??= new DatabaseDataSourceTableSelectorViewModel(DataObject.MainViewModel);
        DatabaseDataSourceTableSelectorViewModel.SetDatabaseDataSource(DataObject.DatabaseDataSource);
    }

    protected override async void OnReload()
    {
        await DatabaseDataSourceTableSelectorViewModel.InitializeAsync();
    }

    public DatabaseDataSourceTableSelectorViewModel DatabaseDataSourceTableSelectorViewModel { get; private set; }
    public override bool NeedsDisplayObjectCount => false;
}
