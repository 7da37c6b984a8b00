/*
 * Exposes one checkbox for the selected embedded board arrays: whether their location is linked to
 * the embedded board origin. The getter reads LinkedLocationToEmbeddedBoardOrigin through the base
 * class's first-object accessor. The setter pushes the new value to every selected object through
 * the shared update strategy, then re-raises the value and its defined flag. Only the resource
 * label is searchable.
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

internal class BoardArrayLinkViewModel : PropertyViewModelBase<PcbEmbeddedBoardArrayDataObject>, ISimpleCheckBoxPropertyViewModel
{
    /// <summary>
    /// Taken from the shared property data at construction, so edits go through the same update
    /// strategy the other board array view models use.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    public BoardArrayLinkViewModel(IReadOnlyList<PcbEmbeddedBoardArrayDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        // An empty property name tells INotifyPropertyChanged listeners that every property may
        // have changed, so Value, ValueIsDefined and Name are all re-read at once.
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
    }

    public override string PropAutomationId { get; } = "linkLocation";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public string? Name => Resources.EmbeddedBoardArray_LinkLocation;

    public bool Value
    {
        get => GetFromFirstObjectChecked(boardArray => boardArray.LinkedLocationToEmbeddedBoardOrigin);
        set
        {
            updateStrategy.ExecuteUpdate<PcbEmbeddedBoardArrayDataObject>(DataObjectsUnchecked, boardArray => boardArray.LinkedLocationToEmbeddedBoardOrigin = value, PropertyId, nameof(PcbEmbeddedBoardArrayDataObject.LinkedLocationToEmbeddedBoardOrigin));
            RaisePropertyChanged(nameof(Value));
            // ValueIsDefined is raised as well, because a write across the whole selection can
            // change what the defined check reports.
            RaisePropertyChanged(nameof(ValueIsDefined));
        }
    }

    public bool ValueIsDefined => GetIsPropertyValueDefined(boardArray => boardArray.LinkedLocationToEmbeddedBoardOrigin);
}
