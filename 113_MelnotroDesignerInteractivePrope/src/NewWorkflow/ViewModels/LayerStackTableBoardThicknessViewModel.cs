/*
 * Presents the layer stack table's ShowTotalThickness setting as a single named check box with a
 * Defined flag. Writes pass through the update strategy from the shared PCB data, then Value is
 * raised and dependents are notified.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

using System;
using System.Collections.Generic;
using DataModel;
using InteractiveProperties.Views.NewWorkflow;
using InteractiveProperties.Views.NewWorkflow.ViewModel;
using Properties;

internal class LayerStackTableBoardThicknessViewModel : PropertyViewModelBase<PcbLayerStackTableDataObject>,
    ISimpleCheckBoxPropertyViewModel
{
    private readonly IUpdateStrategy updateStrategy;

    public LayerStackTableBoardThicknessViewModel(
        IReadOnlyList<PcbLayerStackTableDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        // Only the update strategy is taken from the shared data.
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        // An empty property name signals a change to all properties, so Value and ValueIsDefined
        // are both re-read.
        this.RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string?> GetSearchableStrings()
    {
        yield return Resources.LayerStackTable_ShowTotalBoardThickness;
    }

    public override string PropAutomationId => "TotalBorderThickness";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => [];

    /// <summary>
    /// Shares its resource with the searchable string, so label and search term stay identical.
    /// </summary>
    public string Name => Resources.LayerStackTable_ShowTotalBoardThickness;

    public bool Value
    {
        get => GetFromFirstObjectChecked(stackTable => stackTable.ShowTotalThickness);
        set
        {
            // Hands DataObjectsUnchecked, a setter lambda, PropertyId and the model property name
            // ShowTotalThickness to the update strategy.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stackTable => stackTable.ShowTotalThickness = value, PropertyId,
                nameof(PcbLayerStackTableDataObject.ShowTotalThickness));
            this.RaisePropertyChanged(nameof(this.Value));
            this.InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Checks ShowTotalThickness, the same model property that Value reads and writes.
    /// </summary>
    public bool ValueIsDefined => GetIsPropertyValueDefined(stackTable => stackTable.ShowTotalThickness);
}
