/*
 * Backs the arc geometry section for one or more selected PCB arcs. Width, radius, start angle and
 * end angle are each shown as a string formatted from the first object. On assignment, the text is
 * parsed into one value per selected arc and written through the shared update strategy. The
 * preview toggle is kept in the settings service under a section named after the first object's
 * runtime type. It is read back at construction and on every Update. A failed parse throws
 * ValidationException before any arc is touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class ArcGeometryViewModel : PropertyViewModelBase<PcbArcDataObject>
{
    /// <summary>
    /// Key inside the type-named settings section; its value is the lowercase "true" or "false"
    /// written by the IsPreviewShown setter.
    /// </summary>
    private const string ShowArcGeometryKey = "ShowArcGeometry";

    private readonly ISettingsService settingsService;
    private readonly LengthValueConverter lengthFormatter;
    private readonly SmartNumericDoubleConverter doubleConverter;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    /// <summary>
    /// Stays false unless a stored setting parses as a boolean or IsPreviewShown is assigned.
    /// </summary>
    private bool isPreviewShown = false;
    private readonly IAnalyticsService analyticsService;
    private readonly IUpdateStrategy updateStrategy;

    public ArcGeometryViewModel(IReadOnlyList<PcbArcDataObject> dataObjects, ISettingsService settingsService,
        LengthValueConverter lengthFormatter, SmartNumericDoubleConverter doubleConverter,
        PcbPropertiesSharedData propertiesSharedData, IAnalyticsService analyticsService) : base(dataObjects)
    {
        this.settingsService = settingsService;
        this.lengthFormatter = lengthFormatter;
        this.doubleConverter = doubleConverter;
        this.propertiesSharedData = propertiesSharedData;
        this.analyticsService = analyticsService;
        // The strategy reference is copied once here, so the setters below use the strategy that
        // was current at construction.
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
        SetupIsPreviewShownState();
    }

    public override string PropAutomationId => "ArcPreview";
    
    public override Guid[] DependentPropertiesIds => [];

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override void Update()
    {
        SetupIsPreviewShownState();
        // The setting is reloaded first; then an empty property name tells bindings that every
        // property changed, so all strings and IsDefined flags are re-read.
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        // The toggle caption follows the current state, so search matches the label actually on
        // screen.
        yield return IsPreviewShown ? Resources.ArcGeometry_HidePreview : Resources.ArcGeometry_ShowPreview;
        yield return Resources.ArcGeometry_Width;
        yield return Resources.ArcGeometry_Radius;
        yield return Resources.ArcGeometry_StartAngle;
        yield return Resources.ArcGeometry_EndAngle;
        // The current formatted values are searchable as well as the field labels.
        yield return WidthString;
        yield return RadiusString;
        yield return StartAngleString;
        yield return EndAngleString;
    }

    protected override bool IsReadOnlyOverride()
    {
        return propertiesSharedData.IsLockPrimitive;
    }

    private void SetupIsPreviewShownState()
    {
        // Arcs whose first object has the same runtime type share one stored toggle. A missing or
        // non-boolean value leaves the current state as it is.
        var isShown = settingsService.ReadSection(FirstObjectUnchecked.GetType().Name, ShowArcGeometryKey);
        if (Boolean.TryParse(isShown, out var value))
        {
            isPreviewShown = value;
            OnPropertyChanged(nameof(IsPreviewShown));
        }
    }

    public bool IsPreviewShown
    {
        get => isPreviewShown;
        set
        {
            Set(ref isPreviewShown, value);
            // Boolean.TryParse in SetupIsPreviewShownState reads this lowercase text back. Writing
            // and reporting happen on every assignment, even when the value does not change.
            settingsService.WriteSection(DataObjectsUnchecked.First().GetType().Name, ShowArcGeometryKey,
                isPreviewShown.ToString().ToLowerInvariant());
            analyticsService.ReportPropertyValueChangedNewWorkflow(propertiesSharedData.CurrentScope,
                isPreviewShown ? "Preview.Show" : "Preview.Hide");
        }
    }

    public string WidthString
    {
        get { return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.Width, f.MeasurementSystem)); }
        set
        {
            // Every arc's current width is passed in so the converter can return a queue with one
            // result per arc. Parsing finishes before any write, so bad input leaves every arc
            // unchanged.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked((PcbArcDataObject a) => a.Width), out var valuesInt, out var error))
            {
                throw new ValidationException(error);
            }

            // Each call of the lambda dequeues the next value, so the queue order must match the
            // order in which ExecuteUpdate visits DataObjectsUnchecked.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, arc => { arc.Width = valuesInt.Dequeue(); },
                PropertyId, nameof(PcbArcDataObject.Width));
            RaisePropertyChanged(nameof(WidthString));
            RaisePropertyChanged(nameof(WidthIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public string RadiusString
    {
        get { return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.Radius, f.MeasurementSystem)); }
        set
        {
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked((PcbArcDataObject a) => a.Radius), out var valuesInt, out var error))
            {
                throw new ValidationException(error);
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, arc => { arc.Radius = valuesInt.Dequeue(); }, PropertyId,
                nameof(PcbArcDataObject.Radius));
            RaisePropertyChanged(nameof(RadiusString));
            RaisePropertyChanged(nameof(RadiusIsDefined));
        }
    }


    public string StartAngleString
    {
        get
        {
            return GetFromFirstObjectChecked(f => (string)doubleConverter.Convert((SmartNumericValue<double>)f.StartAngle, null));
        }
        set
        {
            // Same per-arc queue pattern as width, but angles are parsed as plain numbers with no
            // measurement system.
            if (!doubleConverter.TryConvertBack(value, GetDataObjectsValuesUnchecked(a => a.StartAngle), out var valuesDouble,
                    out var error))
            {
                throw new ValidationException(error);
            }

            // Angles are folded into the range 0 to 360 before they are stored, so the start and
            // end angles share one range.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, arc => { arc.StartAngle = GetNormalizedAngle(valuesDouble.Dequeue());
}, PropertyId,
                nameof(PcbArcDataObject.StartAngle));
            RaisePropertyChanged(nameof(StartAngleString));
            RaisePropertyChanged(nameof(StartAngleIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public string EndAngleString
    {
        get
        {
            return GetFromFirstObjectChecked(f => (string)doubleConverter.Convert(f.EndAngle, null));
        }
        set
        {
            if (!doubleConverter.TryConvertBack(value, GetDataObjectsValuesUnchecked(a => a.EndAngle), out var valuesDouble,
                    out var error))
            {
                throw new ValidationException(error);
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                @arc =>
                {
                    arc.EndAngle = GetNormalizedAngle(valuesDouble.Dequeue());
                }, PropertyId,
                nameof(PcbArcDataObject.EndAngle));

            RaisePropertyChanged(nameof(EndAngleString));
            RaisePropertyChanged(nameof(EndAngleIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// The setters raise the matching flag after each write, so it is re-read together with its
    /// string.
    /// </summary>
    public bool WidthIsDefined => GetIsPropertyValueDefined(arc => arc.Width);

    public bool RadiusIsDefined => GetIsPropertyValueDefined(arc => arc.Radius);

    public bool StartAngleIsDefined => GetIsPropertyValueDefined(arc => arc.StartAngle);
    public bool EndAngleIsDefined => GetIsPropertyValueDefined(arc => arc.EndAngle);

    /// <summary>
    /// Adding 360 before the second % keeps negative input positive. For -30: -30 % 360 is -30,
    /// plus 360 is 330, and 330 % 360 is 330. For 725: 725 % 360 is 5, plus 360 is 365, and 365 %
    /// 360 is 5. Results fall in [0, 360), so 360 becomes 0.
    /// </summary>
    private double GetNormalizedAngle(double angle) => ((angle % 360) + 360) % 360;
}
