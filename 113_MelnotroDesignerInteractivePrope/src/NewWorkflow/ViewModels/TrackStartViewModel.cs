/*
 * Exposes the start point of the selected tracks as two length text boxes, X and Y, for the
 * properties panel. Getters format the first object's coordinate with the length converter, in
 * that object's own measurement system. Setters parse the typed text into values for the selected
 * objects and pass the write to the shared update strategy. After a write, the changed value and
 * its defined flag are raised again and dependent properties are notified. The lock-primitive flag
 * from the shared data makes both boxes read-only.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TrackStartViewModel : PropertyViewModelBase<PcbTrackDataObject>, ISimpleDoubleTextBoxPropertyViewModel
{
    /// <summary>
    /// Converts between stored coordinates and display text, and is used by both getters and both
    /// setters.
    /// </summary>
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    /// <summary>
    /// Read once from the shared data in the constructor, so every write from this view model goes
    /// through the same strategy instance.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    public TrackStartViewModel(IReadOnlyList<PcbTrackDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.lengthFormatter = lengthFormatter;
    }

    public override string PropAutomationId => "TrackStart";

    public override void ReleaseDataObjects()
    {
        base.ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public override void Update()
    {
        // An empty property name tells WPF bindings that all properties changed, so both values
        // and their defined flags are read again.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        return SimpleDoubleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
    }

    #region ISimpleDoubleTextBoxPropertyViewModel

    public string Name => Properties.Resources.Track_Start;

    #region Text block 1

    public string Value0
    {
        get => GetValue0String();
        set => SetValue0String(value);
    }

    public bool Value0IsDefined => GetIsPropertyValueDefined(p => p.StartX);

    #endregion

    #region Text block 2

    public string Value1
    {
        get => GetValue1String();
        set => SetValue1String(value);
    }

    public bool Value1IsDefined => GetIsPropertyValueDefined(p => p.StartY);

    #endregion

    protected override bool IsReadOnlyOverride()
    {
        return propertiesSharedData.IsLockPrimitive;
    }

    public string PropAutomationId0 => "StartX";

    public string PropAutomationId1 => "StartY";

    /// <summary>
    /// The Y box is never disabled on its own, apart from the read-only state it shares with X.
    /// </summary>
    public bool IsValue1Enabled => true;

    #endregion

    #region Private

    /// <summary>
    /// Only the first selected object is formatted, in its own measurement system, and
    /// GetFromFirstObjectChecked decides what is returned for it.
    /// </summary>
    private string GetValue0String() => GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.StartX, f.MeasurementSystem));

    private void SetValue0String(string valueString)
    {
        // The text is parsed in the first object's measurement system, and each object's current
        // StartX is passed in so the converter can build the queue of values to write. If parsing
        // fails, the converter's error is thrown as a ValidationException and no object is
        // changed.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(t => t.StartX), out var values, out var error))
        {
            throw new ValidationException(error);
        }

        // The setter lambda dequeues one value per call, so values are used in the order
        // ExecuteUpdate visits DataObjectsUnchecked; the name tells the strategy which field
        // changed.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.StartX = values.Dequeue(), PropertyId, nameof(PcbTrackDataObject.StartX));
        OnPropertyChanged(nameof(Value0));
        OnPropertyChanged(nameof(Value0IsDefined));
        // Called only after the write and the notifications; this view model lists no dependent
        // property IDs.
        InvokeNotifyDependentProperties();
    }

    private string GetValue1String() => GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.StartY, f.MeasurementSystem));

    private void SetValue1String(string valueString)
    {
        // Same flow as SetValue0String, but for StartY. Parsing still uses the first object's
        // measurement system.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(t => t.StartY), out var values, out var error))
        {
            throw new ValidationException(error);
        }

        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.StartY = values.Dequeue(), PropertyId, nameof(PcbTrackDataObject.StartY));
        OnPropertyChanged(nameof(Value1));
        OnPropertyChanged(nameof(Value1IsDefined));
        InvokeNotifyDependentProperties();
    }

    #endregion
}
