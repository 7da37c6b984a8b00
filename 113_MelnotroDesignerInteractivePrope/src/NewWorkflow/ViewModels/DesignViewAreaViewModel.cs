/*
 * Exposes a design view's area origin X and Y, width and height as length text for one or more
 * selected design view objects. Each getter formats the first object's integer value through the
 * length converter, using that object's measurement system. Each setter parses the text back
 * against the current values of all objects, which yields a queue of integers. It then writes
 * those integers through the shared update strategy, one dequeue per object. After a write, the
 * setter raises the string, its IsDefined flag and the dependent properties, so the bindings
 * re-read the new state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class DesignViewAreaViewModel : PropertyViewModelBase<PcbDesignViewDataObject>
{
    /// <summary>
    /// Converts between stored integer lengths and display text in a given measurement system; all
    /// four area properties use it in both directions.
    /// </summary>
    private readonly LengthValueConverter lengthFormatter;
    /// <summary>
    /// Taken from the shared PCB property data, so area edits go through the same update path as
    /// the other properties that use that shared data.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    public DesignViewAreaViewModel(IReadOnlyList<PcbDesignViewDataObject> dataObjects
            , LengthValueConverter lengthFormatter
            , PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        // An empty property name signals that every property changed, so each string and IsDefined
        // binding is re-read at once.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        // Captions come first and formatted current values follow, so a search matches this
        // property by label or by a shown value.
        yield return Resources.AreaOriginXAndY;
        yield return Resources.Width;
        yield return Resources.Height;
        yield return OriginXString;
        yield return OriginYString;
        yield return WidthString;
        yield return HeightString;
    }

    public override string PropAutomationId => "DesignViewArea";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public string OriginXString
    {
        // Only the first object's value is shown, formatted in that object's own measurement
        // system.
        get => GetFromFirstObjectChecked(designView => (string)lengthFormatter.Convert(designView.AreaX, designView.MeasurementSystem));
        set
        {
            // The current AreaX values of all objects are passed so the converter can return one
            // integer per object. Parsing uses the first object's measurement system for every
            // object. On failure the converter's error text is thrown as a ValidationException
            // before anything is written.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(v => v.AreaX), out var valuesInt, out var errorText))
                throw new ValidationException(errorText);

            // Each call of the lambda dequeues the next parsed value, so values land on objects in
            // the order their current values were collected. The AreaX member name is passed along
            // with PropertyId.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => designView.AreaX = valuesInt.Dequeue(), PropertyId, nameof(PcbDesignViewDataObject.AreaX));
            OnPropertyChanged(nameof(OriginXString));
            // Writing can change the result of the defined check, so the flag is raised together
            // with the string.
            OnPropertyChanged(nameof(OriginXIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Checks the raw integer AreaX values rather than the formatted text.
    /// </summary>
    public bool OriginXIsDefined => GetIsPropertyValueDefined<int>(designView => designView.AreaX);

    public string OriginYString
    {
        get => GetFromFirstObjectChecked(designView => (string)lengthFormatter.Convert(designView.AreaY, designView.MeasurementSystem));
        set
        {
            // Same parse-then-apply steps as OriginXString, applied to AreaY.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(v => v.AreaY), out var valuesInt, out var errorText))
                throw new ValidationException(errorText);

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => designView.AreaY = valuesInt.Dequeue(), PropertyId, nameof(PcbDesignViewDataObject.AreaY));
            OnPropertyChanged(nameof(OriginYString));
            OnPropertyChanged(nameof(OriginYIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool OriginYIsDefined => GetIsPropertyValueDefined<int>(designView => designView.AreaY);

    public string WidthString
    {
        get => GetFromFirstObjectChecked(designView => (string)lengthFormatter.Convert(designView.AreaWidth, designView.MeasurementSystem));
        set
        {
            // Same pattern for AreaWidth; a rejected entry throws before any object changes.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(v => v.AreaWidth), out var valuesInt, out var errorText))
                throw new ValidationException(errorText);

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => designView.AreaWidth = valuesInt.Dequeue(), PropertyId, nameof(PcbDesignViewDataObject.AreaWidth));
            OnPropertyChanged(nameof(WidthString));
            OnPropertyChanged(nameof(WidthIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool WidthIsDefined => GetIsPropertyValueDefined<int>(designView => designView.AreaWidth);

    public string HeightString
    {
        get => GetFromFirstObjectChecked(designView => (string)lengthFormatter.Convert(designView.AreaHeight, designView.MeasurementSystem));
        set
        {
            // Same pattern for AreaHeight.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(v => v.AreaHeight), out var valuesInt, out var errorText))
                throw new ValidationException(errorText);

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => designView.AreaHeight = valuesInt.Dequeue(), PropertyId, nameof(PcbDesignViewDataObject.AreaHeight));
            OnPropertyChanged(nameof(HeightString));
            OnPropertyChanged(nameof(HeightIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool HeightIsDefined => GetIsPropertyValueDefined<int>(designView => designView.AreaHeight);
}
