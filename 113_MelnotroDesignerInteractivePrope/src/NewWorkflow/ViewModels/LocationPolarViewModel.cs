/*
 * Exposes the polar location of one or more PCB primitives (radius, angle and rotation) as
 * editable text for the properties view. The radius is formatted and parsed with the length
 * converter in the first object's measurement system, while angle and rotation use the numeric
 * double converter with no unit. Each setter parses the text against every object's current value,
 * writes one queued value per object through the shared update strategy, and raises change
 * notices. Angle and rotation are stored normalized to the range 0 up to but not including 360.
 * The view is visible when any checked object reports polar coordinates available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class LocationPolarViewModel : PropertyViewModelBase<IPcbPrimitiveWithLocationPolar>
{
    private readonly LengthValueConverter lengthFormatter;
    private readonly SmartNumericDoubleConverter doubleConverter;
    /// <summary>
    /// Taken from the shared properties data in the constructor; all three setters write through
    /// it.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    public LocationPolarViewModel(
        IReadOnlyList<IPcbPrimitiveWithLocationPolar> dataObjects,
        LengthValueConverter lengthFormatter,
        SmartNumericDoubleConverter doubleConverter,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        this.doubleConverter = doubleConverter;
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override Guid[] DependentPropertiesIds => [];

    public override void Update()
    {
        // An empty property name tells data bindings that every property changed, so all values,
        // defined flags and the lock state are read again.
        OnPropertyChanged(string.Empty);
    }

    public override string PropAutomationId => "LocationPolar";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    protected override bool IsVisibleOverride()
    {
        // False when there are no checked objects.
        return DataObjectsChecked.Any(component => component.PolarCoordAvailable);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.RangeAndAngle;
        yield return Resources.Rotation;
        yield return GridName;
        yield return PolarCoordRadiusString;
        yield return PolarCoordAngleString;
        yield return PolarCoordRotationString;
    }

    #region Properties

    public string GridName => GetFromFirstObjectChecked(f => f.GridName);

    public bool PolarCoordRadiusStringIsDefined => GetIsPropertyValueDefined(o => o.PolarCoordRadius);

    public string PolarCoordRadiusString
    {
        get => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.PolarCoordRadius, f.MeasurementSystem));
        set
        {
            // Parsing uses the first object's measurement system for all objects, with each
            // object's current radius passed in; failure becomes a ValidationException with the
            // converter's message and nothing is written.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.PolarCoordRadius), out var valuesInt, out var errorMessage))
                throw new ValidationException(errorMessage);
            // Each call of the lambda dequeues the next value, so the queue's order must match the
            // order in which the strategy visits DataObjectsUnchecked.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.PolarCoordRadius = valuesInt.Dequeue(), PropertyId, nameof(IPcbPrimitiveWithLocationPolar.PolarCoordRadius));
            OnPropertyChanged(nameof(PolarCoordRadiusString));
            OnPropertyChanged(nameof(PolarCoordRadiusStringIsDefined));
        }
    }

    public bool PolarCoordAngleStringIsDefined => GetIsPropertyValueDefined(o => o.PolarCoordAngle);

    public string PolarCoordAngleString
    {
        // Angles carry no unit, so the converter gets no measurement system.
        get => GetFromFirstObjectChecked(f => (string)doubleConverter.Convert(f.PolarCoordAngle, null));
        set
        {
            if (!doubleConverter.TryConvertBack(value, GetDataObjectsValuesUnchecked(p => p.PolarCoordAngle), out var valuesDouble, out var errorMessage))
                throw new ValidationException(errorMessage);
            // Each dequeued value is normalized before it is stored, so an entered -90 is saved as
            // 270.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.PolarCoordAngle = GetNormalizedAngle(valuesDouble.Dequeue()), PropertyId, nameof(IPcbPrimitiveWithLocationPolar.PolarCoordAngle));
            OnPropertyChanged(nameof(PolarCoordAngleString));
            OnPropertyChanged(nameof(PolarCoordAngleStringIsDefined));
            // Unlike the radius setter, angle and rotation edits also notify dependent properties.
            InvokeNotifyDependentProperties();
        }
    }

    public bool PolarCoordRotationStringIsDefined => GetIsPropertyValueDefined(o => o.PolarCoordRotation);

    public string PolarCoordRotationString
    {
        get => GetFromFirstObjectChecked(f => (string)doubleConverter.Convert(f.PolarCoordRotation, null));
        set
        {
            if (!doubleConverter.TryConvertBack(value, GetDataObjectsValuesUnchecked(p => p.PolarCoordRotation), out var valuesDouble, out var errorMessage))
                throw new ValidationException(errorMessage);
            // Rotation follows the same rule as angle: one dequeued value per object, normalized
            // before storing.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.PolarCoordRotation = GetNormalizedAngle(valuesDouble.Dequeue()), PropertyId, nameof(IPcbPrimitiveWithLocationPolar.PolarCoordRotation));
            OnPropertyChanged(nameof(PolarCoordRotationString));
            OnPropertyChanged(nameof(PolarCoordRotationStringIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// The % operator in C# keeps the sign of the dividend, hence the added 360 and second modulo.
    /// Example: -90 % 360 is -90, plus 360 is 270, and 270 % 360 stays 270; 450 gives 90, then 450,
    /// then 90.
    /// </summary>
    private double GetNormalizedAngle(double angle)
    {
        return ((angle % 360) + 360) % 360;
    }

    /// <summary>
    /// Reads only the first checked object's Locked flag; First throws when there are no checked
    /// objects.
    /// </summary>
    public bool IsLocked => DataObjectsChecked.First().Locked;

    #endregion
}
