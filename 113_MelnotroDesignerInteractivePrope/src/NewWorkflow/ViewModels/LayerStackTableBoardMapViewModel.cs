/*
 * Exposes the board map options of a layer stack table selection: whether the map is drawn and its
 * integer scale, each with a Defined flag. Reads use the base class accessors, and writes go
 * through the update strategy from the shared PCB data before the changed property is raised and
 * dependents notified.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

using System;
using System.Collections.Generic;
using DataModel;
using InteractiveProperties.Views.NewWorkflow;
using InteractiveProperties.Views.NewWorkflow.ViewModel;
using Properties;

internal class LayerStackTableBoardMapViewModel : PropertyViewModelBase<PcbLayerStackTableDataObject>
{
    private readonly IUpdateStrategy updateStrategy;

    public LayerStackTableBoardMapViewModel(
        IReadOnlyList<PcbLayerStackTableDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        // Only the strategy is kept from the shared data; nothing else in it is read by this
        // model.
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        // An empty property name signals a change to all properties, refreshing both values and
        // both Defined flags.
        this.RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string?> GetSearchableStrings()
    {
        yield return Resources.LayerStackTable_ShowBoardMap;
    }

    public override string PropAutomationId => "BoardMap";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => [];

    /// <summary>
    /// Uses the same resource as the search text, so the shown label and the search term always
    /// match.
    /// </summary>
    public string Name => Resources.LayerStackTable_ShowBoardMap;
    public bool IsDrawMap
    {
        get => GetFromFirstObjectChecked(stackTable => stackTable.IsDrawMap);
        set
        {
            // Same write pattern as BoardMapScale: the selection, a setter lambda, PropertyId and
            // the model property name go to the strategy.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stackTable => stackTable.IsDrawMap = value, PropertyId,
                nameof(PcbLayerStackTableDataObject.IsDrawMap));
            // Here the value property itself is raised, not IsDrawMapDefined.
            this.RaisePropertyChanged(nameof(this.IsDrawMap));
            this.InvokeNotifyDependentProperties();
        }
    }

    public bool IsDrawMapDefined => GetIsPropertyValueDefined(stackTable => stackTable.IsDrawMap);

    public bool BoardMapScaleIsDefined => GetIsPropertyValueDefined(stackTable => stackTable.BoardMapScale);

    public int BoardMapScale
    {
        // BoardMapScale is an int, so any value the binding passes is written unchanged.
        get => GetFromFirstObjectChecked(stackTable => stackTable.BoardMapScale);
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stackTable => stackTable.BoardMapScale = value, PropertyId,
                nameof(PcbLayerStackTableDataObject.BoardMapScale));
            this.RaisePropertyChanged(nameof(this.BoardMapScale));
            this.InvokeNotifyDependentProperties();
        }
    }
}
