/*
 * Backs a group of four checkboxes for the selected embedded board arrays: drill table, board
 * shape, dimensions and layer stack table transmission. Each option is a pair of properties. One
 * is a value read through the base class's first-object accessor. The other is an IsDefined flag
 * from the base class's defined check over the same data member. Every setter sends its value to
 * all selected objects through the shared update strategy, tags the change with PropertyId and the
 * data member's name, then re-raises both properties of its pair. Update refreshes all bindings in
 * one notification.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardArrayParameters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using BoardArrayParameterViewModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardArrayParameters.BoardArrayParameterViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class BoardArrayOptionsViewModel : PropertyViewModelBase<PcbEmbeddedBoardArrayDataObject>
{
    private readonly IUpdateStrategy updateStrategy;

    public BoardArrayOptionsViewModel(IReadOnlyList<PcbEmbeddedBoardArrayDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    /// <summary>
    /// Paired with TransmitDrillTable and re-raised by its setter, since writing to the whole
    /// selection can change the result of the defined check.
    /// </summary>
    public bool TransmitDrillTableIsDefined => GetIsPropertyValueDefined(boardArray => boardArray.TransmitDrillTable);

    public bool TransmitDrillTable
    {
        get => GetFromFirstObjectChecked(boardArray => boardArray.TransmitDrillTable);
        set
        {
            // All four options share this view model's single PropertyId, so the member name
            // passed last is what tells the update strategy which flag changed.
            updateStrategy.ExecuteUpdate<PcbEmbeddedBoardArrayDataObject>(DataObjectsUnchecked,
                boardArray => boardArray.TransmitDrillTable = value, PropertyId, nameof(PcbEmbeddedBoardArrayDataObject.TransmitDrillTable));
            RaisePropertyChanged(nameof(TransmitDrillTable));
            RaisePropertyChanged(nameof(TransmitDrillTableIsDefined));
        }
    }

    public bool TransmitBoardShapeIsDefined => GetIsPropertyValueDefined(boardArray => boardArray.TransmitBoardShape);

    public bool TransmitBoardShape
    {
        get => GetFromFirstObjectChecked(boardArray => boardArray.TransmitBoardShape);
        set
        {
            updateStrategy.ExecuteUpdate<PcbEmbeddedBoardArrayDataObject>(DataObjectsUnchecked,
                boardArray => boardArray.TransmitBoardShape = value, PropertyId, nameof(PcbEmbeddedBoardArrayDataObject.TransmitBoardShape));
            RaisePropertyChanged(nameof(TransmitBoardShape));
            RaisePropertyChanged(nameof(TransmitBoardShapeIsDefined));
        }
    }

    public bool TransmitDimensionsIsDefined => GetIsPropertyValueDefined(boardArray => boardArray.TransmitDimensions);

    public bool TransmitDimensions
    {
        get => GetFromFirstObjectChecked(boardArray => boardArray.TransmitDimensions);
        set
        {
            // The element type is inferred from DataObjectsUnchecked here rather than written out,
            // so this call matches the other three options.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, boardArray => boardArray.TransmitDimensions = value, PropertyId, nameof(PcbEmbeddedBoardArrayDataObject.TransmitDimensions));
            RaisePropertyChanged(nameof(TransmitDimensions));
            RaisePropertyChanged(nameof(TransmitDimensionsIsDefined));
        }
    }

    public bool TransmitLayerStackTableIsDefined => GetIsPropertyValueDefined(boardArray => boardArray.TransmitLayerStackTable);

    public bool TransmitLayerStackTable
    {
        get => GetFromFirstObjectChecked(boardArray => boardArray.TransmitLayerStackTable);
        set
        {
            updateStrategy.ExecuteUpdate<PcbEmbeddedBoardArrayDataObject>(DataObjectsUnchecked,
                boardArray => boardArray.TransmitLayerStackTable = value, PropertyId, nameof(PcbEmbeddedBoardArrayDataObject.TransmitLayerStackTable));
            RaisePropertyChanged(nameof(TransmitLayerStackTable));
            RaisePropertyChanged(nameof(TransmitLayerStackTableIsDefined));
        }
    }

    public override void Update()
    {
        // An empty name makes listeners re-read all eight option properties in one notification,
        // instead of raising each pair separately.
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        // Only the four option labels are search terms, not their current checked states, so
        // filtering finds this group by label text alone.
        yield return Resources.EmbeddedBoardArray_DrillTable;
        yield return Resources.EmbeddedBoardArray_LayerStackTable;
        yield return Resources.EmbeddedBoardArray_Dimension;
        yield return Resources.EmbeddedBoardArray_BoardShape;
    }

    public override string PropAutomationId { get; } = "AdditionalOptions";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();
}
