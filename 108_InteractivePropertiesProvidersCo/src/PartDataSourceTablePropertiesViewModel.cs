/*
 * View model for a part data source table's properties: column mappings for each PLM part
 * parameter, key parameter choices, price breaks and the PLM instance id. Assigning a data object
 * rebuilds one mapping row per parameter in a fixed order. It then loads the table to read its
 * column names for the selection list, headed by a "not selected" entry, and hands that same list
 * and the table's price-break mapping to the price-break view model. Unassigning clears the
 * collections and detaches the price breaks. Initialize subscribes to reset messages and Dispose
 * unsubscribes with the kept handle.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.Data;
using ComponentSync.Server.Resources;
using InteractiveProperties.Providers.ComponentSync.DataModel;
using InteractiveProperties.Providers.ComponentSync.Views.Messages;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels
{
  public class PartDataSourceTablePropertiesViewModel : StrictlyTypedViewModel
  {
    /// <summary>
    /// Used to subscribe in Initialize and to unsubscribe in Dispose.
    /// </summary>
    private readonly IEventAggregator eventAggregator;

    // Indicates that PlmInstanceId property is being changing. We should use this private field instead of IsDataObjectAssigning argument
    // in PlmInstanceId setter, because IsDataObjectAssigning causes problems loading the table.
    private bool isPlmInstanceIdParameterChanging;

    /// <summary>
    /// Shared entry with a null column, placed first in AvailableForSelectionColumns so a parameter
    /// can be left unmapped.
    /// </summary>
    private static readonly TableColumnInfo NotSelectedColumn = new TableColumnInfo(null, false);

    public PartDataSourceTablePropertiesViewModel(IEventAggregator eventAggregator)
    {
      this.eventAggregator = eventAggregator;
      // Collections are created once and only cleared and refilled afterward, so bound views keep
      // the same instances.
      Items = new ObservableCollectionEx<PartParameterMappingViewModel>();
      AvailableForSelectionColumns = new ObservableCollectionEx<TableColumnInfo>();
      PriceBreaksMapping = new PriceBreaksMappingCollectionViewModel();
      KeyParameterSource = new ObservableCollectionEx<string>();
    }

    public override void OnDataObjectAssigned(IDataObject dataObject)
    {
      base.OnDataObjectAssigned(dataObject);

      // Cleared before the type check, so a data object of another type leaves all lists empty.
      Items.Clear();
      KeyParameterSource.Clear();
      AvailableForSelectionColumns.Clear();

      var partDataObject = dataObject as PartDataSourceTableDataObject;
      if (partDataObject == null)
      {
        return;
      }

      var partSourceTable = partDataObject.DataSourceTable;

      foreach (var parameterMappingname in PlmPartParameters.AllOrdered)
      {
        var mapping = partSourceTable.ParameterMappings[parameterMappingname];
        // An unmapped parameter gets a null column info rather than NotSelectedColumn.
        var columnInfo = mapping == null ? null : new TableColumnInfo(mapping.ColumnName, true);
        var mappingVm = new PartParameterMappingViewModel(partSourceTable.ParameterMappings, parameterMappingname, columnInfo);

        Items.Add(mappingVm);
      }

      // Only the column names of the loaded table are used; the using block disposes it right
      // after.
      using (var table = DataObject.DataSourceTable.GetDataLoader().LoadData(null, 1))
      {
        AvailableForSelectionColumns.Add(NotSelectedColumn);
        AvailableForSelectionColumns.AddRange(table.ColumnNames.Select(col => new TableColumnInfo(col, false)));
      }
      // Key parameter choices are the part parameter names, in the same order as Items.
      KeyParameterSource.AddRange(Items.Select(p => p.PartParameterName));

      PriceBreaksMapping.DataSource = partSourceTable.PriceBreaksMapping;
      // The same collection instance is shared, so price breaks offer identical columns including
      // NotSelectedColumn.
      PriceBreaksMapping.AvailableColumns = AvailableForSelectionColumns;

      // PlmInstanceId reads through the data object, so bindings are told to re-read it after
      // assignment.
      this.OnPropertyChanged(nameof(PlmInstanceId));
    }

    public override void OnDataObjectUnassigned(IDataObject dataObject)
    {
      Items.Clear();
      KeyParameterSource.Clear();
      AvailableForSelectionColumns.Clear();

      // Price breaks are detached before the base unassigns the data object.
      PriceBreaksMapping.DataSource = null;

      base.OnDataObjectUnassigned(dataObject);

      this.OnPropertyChanged(nameof(PlmInstanceId));
    }

    public override Type DataObjectType
    {
      get { return typeof(PartDataSourceTableDataObject); }
    }

    public override string DataObjectTypeDisplayName
    {
      get
      {
        if (DataObject == null)
        {
          return string.Empty;
        }

        return string.Format(LocalizedStrings.DataSourceTableProperties_Title_0Table, DataObject?.DataSourceTable.FullName);
      }
    }

    public override void Initialize()
    {
      // Subscribed before base initialization; the handle is kept for Dispose.
      resetToDefaultMessageSubscription = eventAggregator.Subscribe<ResetToDefaultMessage>(ResetToDefaultMessageHandler);
      base.Initialize();
    }

    [ViewGeneratorIgnore]
    public PartDataSourceTableDataObject DataObject
    {
      get
      {
        // First selected object, or null when none is selected.
        return DataObjects.FirstOrDefault();
      }
    }

    [ViewGeneratorIgnore]
    public new IEnumerable<PartDataSourceTableDataObject> DataObjects
    {
      get
      {
        // A null base collection gives an empty sequence; Cast throws InvalidCastException for any
        // object of another type.
        return base.DataObjects == null
          ?
          Enumerable.Empty<PartDataSourceTableDataObject>()
          :
          base.DataObjects.Cast<PartDataSourceTableDataObject>();
      }
    }

    /// <summary>
    /// Set by Initialize and passed to UnSubscribe in Dispose.
    /// </summary>
    ISubscription<ResetToDefaultMessage> resetToDefaultMessageSubscription;
    protected override void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        eventAggregator.UnSubscribe(resetToDefaultMessageSubscription);
      }
      base.Dispose(disposing);
    }

    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    public ObservableCollectionEx<PartParameterMappingViewModel> Items { get; }

    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    public PriceBreaksMappingCollectionViewModel PriceBreaksMapping { get; }

    public override bool NeedsDisplayObjectCount
    {
      get { return false; }
    }

    public string PlmInstanceId
    {
      get => (string)GetDataObjectPropertyValue(nameof(PlmInstanceId));
      set
      {
        // A nested set made while the outer set is writing or notifying returns without writing.
        if (isPlmInstanceIdParameterChanging)
        {
          return;
        }

        try
        {
          isPlmInstanceIdParameterChanging = true;
          SetDataObjectPropertyValue(nameof(PlmInstanceId), value);
          OnPropertyChanged(nameof(PlmInstanceId));
        }
        finally
        {
          // Reset in finally so a throwing write does not block later sets.
          isPlmInstanceIdParameterChanging = false;
        }
      }
    }

    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    public ObservableCollectionEx<string> KeyParameterSource { get; }

    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    public ObservableCollectionEx<TableColumnInfo> AvailableForSelectionColumns { get; }

    private PartParameterMappingViewModel currentItem;
    public PartParameterMappingViewModel CurrentItem
    {
      get
      {
        return currentItem;
      }
      set
      {
        currentItem = value;
        // Raised on every set, even when the value is unchanged.
        OnPropertyChanged(nameof(CurrentItem));
      }
    }

    private async void ResetToDefaultMessageHandler(ResetToDefaultMessage msg)
    {
      if (DataObjects == null)
      {
        return;
      }

      // BeginUpdate is paired with EndUpdate(true) in finally, so the update bracket closes even
      // if the loop throws.
      BeginUpdate();
      try
      {
        foreach (var dataObject in DataObjects)
        {
          await Task.Delay(0);
        }
      }
      finally
      {
        EndUpdate(true);
      }
    }
  }
}
