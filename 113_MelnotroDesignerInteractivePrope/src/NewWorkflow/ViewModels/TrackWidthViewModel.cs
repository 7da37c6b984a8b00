/*
 * Presents the width of the selected tracks or arcs as a single length text box. Reading formats
 * the first object's width in its own measurement system. Writing parses the text into values for
 * each object, applies them through the shared update strategy, and then raises the value and its
 * defined flag again. Visibility combines two checks on the selection: a selection of only arcs
 * shows the box only in advanced editing mode, and a selection of only wirebond tracks hides it.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Resources = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TrackWidthViewModel : PropertyViewModelBase<IPcbTrackWidthDataObject>, ISimpleTextBoxPropertyViewModel
{
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public TrackWidthViewModel(IReadOnlyList<IPcbTrackWidthDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.lengthFormatter = lengthFormatter;
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
    }

    protected override bool IsVisibleOverride()
    {
        // Both checks must pass. For example, two arcs in normal mode fail the arc check and hide
        // the box. One wirebond track plus one arc passes both checks, because the track is not an
        // arc and the arc is not a wirebond track.
        return CheckIsVisibleForArcs() && CheckIsVisibleForTracks();
    }

    public override string PropAutomationId => "Width";

    public override void ReleaseDataObjects()
    {
        base.ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    #region ISimpleTextBoxPropertyViewModel

    public string Name => Resources.Track_Width;

    public string ValueString
    {
        get => GetValueString();
        set => SetValueString(value);
    }

    public bool ValueIsDefined => GetIsPropertyValueDefined(p => p.Width);

    protected override bool IsReadOnlyOverride()
    {
        return propertiesSharedData.IsLockPrimitive;
    }

    public bool IsMultiline => false;

    #endregion

    #region Private

    private string GetValueString() => GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.Width, f.MeasurementSystem));

    private void SetValueString(string valueString)
    {
        // Parsing uses the first object's measurement system and all current widths. A parse
        // failure throws with the converter's message before anything is written.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(t => t.Width), out var values, out var error))
        {
            throw new ValidationException(error);
        }

        // Each call of the lambda dequeues one value, taken in the order the strategy visits the
        // objects.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.Width = values.Dequeue(), PropertyId, nameof(IPcbTrackWidthDataObject.Width));
        OnPropertyChanged(nameof(ValueString));
        OnPropertyChanged(nameof(ValueIsDefined));
        InvokeNotifyDependentProperties();
    }

    private bool CheckIsVisibleForArcs()
    {
        // A selection without arcs, including an empty one, is not restricted by this check,
        // because All is true when there are no elements.
        if (DataObjectsChecked.All(primitive => primitive is not PcbArcDataObject))
        {
            return true;
        }

        // When arcs are present, the box stays visible if anything else is selected or the panel
        // is in advanced editing mode. So a selection of only arcs in any other mode hides it.
        return DataObjectsChecked.Any(primitive => primitive is not PcbArcDataObject) || propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.AdvancedEditing;
    }

    private bool CheckIsVisibleForTracks()
    {
        // A selection with no tracks passes this check.
        if (DataObjectsChecked.All(primitive => primitive is not PcbTrackDataObject))
        {
            return true;
        }

        // The pattern matches any object that is not a track with Wirebond set, so arcs and
        // ordinary tracks keep the box visible. Only a selection made entirely of wirebond tracks
        // hides it.
        return DataObjectsChecked.Any(primitive => primitive is not PcbTrackDataObject { Wirebond: true });
    }

    #endregion
}
