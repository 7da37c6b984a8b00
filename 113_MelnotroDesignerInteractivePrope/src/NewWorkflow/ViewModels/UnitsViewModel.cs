/*
 * Drives a units combo box for PCB objects; when the first object is a drill table, the box is
 * labelled as primary units. The metric and imperial choices live in one static list shared by all
 * instances. The selected entry is cached in a field and rebuilt from the first object's unit at
 * construction and on each Update. Picking a different entry writes its unit to the objects
 * through the shared update strategy, raises the selection again and calls
 * InvokeNotifyDependentProperties. The drill table precision and dual-units view models are listed
 * as the dependents.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class UnitsViewModel : PropertyViewModelBase<IPcbUnitsDataObject>, ISimpleComboBoxPropertyViewModel
{
    private readonly IUpdateStrategy updateStrategy;
    /// <summary>
    /// Shared by all instances, so SelectedItem can be compared by reference, and the setter's cast
    /// to UnitsItemViewModel holds for these entries.
    /// </summary>
    private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic = new()
    {
        new UnitsItemViewModel(RT_PCB.TUnit.eUnit_Metric, Properties.Resources.Units_Metric),
        new UnitsItemViewModel(RT_PCB.TUnit.eUnit_Imperial, Properties.Resources.Units_Imperial)
    };

    /// <summary>
    /// Type GUIDs of the two drill table view models, returned from DependentPropertiesIds.
    /// </summary>
    private static readonly Guid[] DependentPropertyIds =
    {
        typeof(DrillTablePrecisionViewModel).GUID, 
        typeof(DrillTableDualUnitsViewModel).GUID
    };

    private ISimpleComboBoxItemPropertyViewModel? selectedItem;

    public UnitsViewModel(IReadOnlyList<IPcbUnitsDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
        SetupSelectedItem();
    }

    protected override bool IsVisibleOverride()
    {
        // Only a drill table selected together with a layer stack table hides the box; every other
        // selection shows it.
        if (DataObjectsChecked.Any(dataObject => dataObject is PcbDrillTableDataObject))
        {
            return !DataObjectsChecked.Any(dataObject => dataObject is PcbLayerStackTableDataObject);
        }

        return true;
    }

    public override void Update()
    {
        // Runs before the broad notification, so selectedItem is refreshed from the data without
        // going through the setter and without starting another update.
        SetupSelectedItem();
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
    }

    public override string PropAutomationId => "Units";

    public override void ReleaseDataObjects() => base.ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => DependentPropertyIds;

    /// <summary>
    /// The label depends only on the first object.
    /// </summary>
    public string Name => FirstObjectUnchecked is PcbDrillTableDataObject ? Properties.Resources.DrillTable_PrimaryUnits : Properties.Resources.Units;

    public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

    public ISimpleComboBoxItemPropertyViewModel? SelectedItem
    {
        get => selectedItem;
        set
        {
            // Null is ignored, and choosing the entry already cached does nothing, so no write or
            // notification happens.
            if (value == null || ReferenceEquals(value, selectedItem))
            {
                return;
            }

            selectedItem = value;
            // The field name recorded with the update is PrimaryUnits when the first object is a
            // drill table, and Units otherwise.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, 
                data => data.Units = ((UnitsItemViewModel)selectedItem).Units,
                PropertyId, 
                FirstObjectUnchecked is PcbDrillTableDataObject ? nameof(PcbDrillTableDataObject.PrimaryUnits) : nameof(IPcbUnitsDataObject.Units));
            OnPropertyChanged(nameof(SelectedItem));
            OnPropertyChanged(nameof(SelectedItemIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool SelectedItemIsDefined => GetIsPropertyValueDefined(units => units.Units);

    private void SetupSelectedItem()
    {
        // When the units are not defined, the combo box shows no selection.
        if (!SelectedItemIsDefined)
        {
            selectedItem = null;
        }
        else
        {
            // Picks the entry that matches the first object's unit. First throws
            // InvalidOperationException if that unit is neither metric nor imperial.
            selectedItem = Items.Cast<UnitsItemViewModel>().First(item => item.Units == FirstObjectUnchecked.Units);
        }
    }
}
