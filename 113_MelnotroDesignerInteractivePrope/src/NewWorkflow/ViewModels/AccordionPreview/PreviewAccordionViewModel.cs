/*
 * Backs an editor for the accordion settings of the checked data objects: amplitude, minimum
 * amplitude, gap, radius, their increments and style. Each numeric field is a formatted string.
 * Its getter reads the first checked object, and its setter parses text into a queue of per-object
 * integers. Increase and decrease commands build the same kind of queue from each object's own
 * value and increment. Every write goes through UpdateWithStrategy and then raises notifications
 * for the string and its IsDefined flag. The chosen Style decides whether gap or radius fields are
 * shown, and GetSearchableStrings follows that visibility.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using DataModel.Contracts;
using DataModel.ValueConverters;
using Contracts;
using InteractiveProperties.DataModel.ValueConverters;
using InteractiveProperties.Views;
using PCB.Views.Properties;

internal class PreviewAccordionViewModel : AccordionPreviewContainerViewModel
{

    public PreviewAccordionViewModel(AccordionPreviewViewModel owner, LengthValueConverter lengthFormatter,
        SmartNumericDoubleConverter doubleConverter, DoublePercentageConvertor doublePercentageConvertor,
        PcbPropertiesSharedData propertiesSharedData,
        IAnalyticsService analyticsService) : base(owner, lengthFormatter, doubleConverter,
        doublePercentageConvertor,
        propertiesSharedData, analyticsService)
    {
        // The Style getter looks its result up in this fixed list of three entries, so a style not
        // listed here reads back as null.
        Styles = new List<AccordionStyleViewModel>()
        {
            new (RT_PCB.TAccordionStyle.eAccordionStyle_90DegreeMiter, Resources.AccordionEditor_Miter_DegLines),
            new (RT_PCB.TAccordionStyle.eAccordionStyle_45DegreeMiterAndArcs, Resources.AccordionEditor_Miter_Arcs),
            new (RT_PCB.TAccordionStyle.eAccordionStyle_Radial, Resources.AccordionEditor_Miter_Round)
        };

        // Only amplitude, minimum amplitude, gap and radius get step commands; the increment
        // fields are edited solely through their string setters.
        OnDecreaseAmplitudeCommand = new SimpleCommand(OnDecreaseAmplitude);
        OnIncreaseAmplitudeCommand = new SimpleCommand(OnIncreaseAmplitude);
        OnDecreaseMinAmplitudeCommand = new SimpleCommand(OnDecreaseMinAmplitude);
        OnIncreaseMinAmplitudeCommand = new SimpleCommand(OnIncreaseMinAmplitude);
        OnDecreaseGapCommand = new SimpleCommand(OnDecreaseGap);
        OnIncreaseGapCommand = new SimpleCommand(OnIncreaseGap);
        OnDecreaseRadiusCommand = new SimpleCommand(OnDecreaseRadius);
        OnIncreaseRadiusCommand = new SimpleCommand(OnIncreaseRadius);
    }

    /// <summary>
    /// Field labels are always yielded, but the min amplitude, gap and radius values only while
    /// their fields are visible. When Style reads null, the last item yielded is null.
    /// </summary>
    public override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.AccordionEditor_MaxAmplitude;
        yield return Resources.AccordionEditor_Step;
        yield return Resources.AccordionEditor_Space;
        yield return Resources.AccordionEditor_Miter;
        yield return Resources.AccordionEditor_Style;
        yield return AmplitudeString;
        yield return AmplitudeIncrementString;
        // Tied to isAutoTuning, the same flag that hides the pattern, so these two groups are
        // never shown together.
        if (IsMinAmplitudeVisible )
        {
            yield return MinAmplitudeString;
            yield return Resources.AccordionEditor_MinAmplitude;
        }
        if (IsGapAndIncrementVisible)
        {
            yield return GapString;
            yield return GapIncrementString;
        }
        if (IsRadiusAndIncrementVisible)
        {
            yield return RadiusString;
            yield return RadiusIncrementString;
        }

        yield return MiterIncrementString;
        yield return MiterRadiusRatioString;
        yield return Style?.Name;
    }

    public bool IsPatternVisible => !isAutoTuning;
    public bool IsMinAmplitudeVisible => isAutoTuning;

    /// <summary>
    /// Any and All with negated conditions make the radius and gap flags complementary: one radial
    /// object among the checked shows radius and hides gap. With nothing checked, Any is false and
    /// All is true, so gap is shown.
    /// </summary>
    public bool IsRadiusAndIncrementVisible => DataObjectsChecked.Any(accordion => accordion.Style == RT_PCB.TAccordionStyle.eAccordionStyle_Radial);
    public bool IsGapAndIncrementVisible => DataObjectsChecked.All(accordion => accordion.Style != RT_PCB.TAccordionStyle.eAccordionStyle_Radial);
    /// <summary>
    /// Same condition as gap visibility, so the ratio is enabled exactly when no checked object is
    /// radial.
    /// </summary>
    public bool IsMiterRadiusRatioEnabled => DataObjectsChecked.All(accordion => accordion.Style!= RT_PCB.TAccordionStyle.eAccordionStyle_Radial);

    public string AmplitudeString
    {
        // Shows only the first checked object's amplitude, formatted in the current
        // MeasurementSystem. Whether other objects differ is reported separately through
        // IsDefinedAmplitude.
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.Amplitude),MeasurementSystem);
        set
        {
            // The current per-object values are passed to the parser. A null result skips the
            // write entirely, leaving every object unchanged.
            var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.Amplitude));
            if (values is not null) SetAmplitude(values);
        }
    }

    public ICommand OnDecreaseAmplitudeCommand { get; }
    public ICommand OnIncreaseAmplitudeCommand { get; }
    public bool IsDefinedAmplitude => GetIsPropertyValueDefined(accordion => accordion.Amplitude);
    /// <summary>
    /// Each object steps by its own increment. For example, objects at 100 with increment 20 and at
    /// 50 with increment 10 queue 80 then 40.
    /// </summary>
    private void OnDecreaseAmplitude() => SetAmplitude(GetDataObjectsValuesUnchecked(a => a.Amplitude - a.AmplitudeIncrement));
    private void OnIncreaseAmplitude() => SetAmplitude(GetDataObjectsValuesUnchecked(a => a.Amplitude + a.AmplitudeIncrement));

    private void SetAmplitude(Queue<int> values)
    {
        // The lambda dequeues once per call, so the queue's order must match the order in which
        // UpdateWithStrategy visits the objects. Clamp keeps results non-negative: 10 minus an
        // increment of 15 gives -5, stored as 0.
        UpdateWithStrategy(accordion => accordion.Amplitude = Clamp(values.Dequeue(),0,int.MaxValue), "Amplitude");
        RaisePropertyChanged(nameof(AmplitudeString));
        RaisePropertyChanged(nameof(IsDefinedAmplitude));
    }

    public string AmplitudeIncrementString
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.AmplitudeIncrement),MeasurementSystem);
        set
        {
            var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.AmplitudeIncrement));
            if (values is not null) SetAmplitudeIncrement(values);
        }
    }
    public bool IsDefinedAmplitudeIncrement => GetIsPropertyValueDefined(accordion => accordion.AmplitudeIncrement);

    private void SetAmplitudeIncrement(Queue<int> values)
    {
        // Unlike the amplitude setter, no clamp is applied, so whatever value the queue holds is
        // stored as is.
        UpdateWithStrategy(accordion => accordion.AmplitudeIncrement = values.Dequeue(), "AmplitudeIncrement");
        RaisePropertyChanged(nameof(AmplitudeIncrementString));
        RaisePropertyChanged(nameof(IsDefinedAmplitudeIncrement));
    }

    public string MinAmplitudeString
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.MinAmplitude),MeasurementSystem);
        set
        {
            var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.MinAmplitude));
            if (values is not null) SetMinAmplitude(values);
        }
    }
    public ICommand OnDecreaseMinAmplitudeCommand { get; }
    public ICommand OnIncreaseMinAmplitudeCommand { get; }
    public bool IsDefinedMinAmplitude => GetIsPropertyValueDefined(accordion => accordion.MinAmplitude);
    /// <summary>
    /// Minimum amplitude has no increment of its own and steps by AmplitudeIncrement. For example,
    /// a minimum of 30 with increment 20 becomes 10, and a second decrease clamps to 0.
    /// </summary>
    private void OnDecreaseMinAmplitude() => SetMinAmplitude(GetDataObjectsValuesUnchecked(a => a.MinAmplitude - a.AmplitudeIncrement));
    private void OnIncreaseMinAmplitude() => SetMinAmplitude(GetDataObjectsValuesUnchecked(a => a.MinAmplitude + a.AmplitudeIncrement));

    private void SetMinAmplitude(Queue<int> values)
    {
        // Same one-dequeue-per-object rule and zero floor as SetAmplitude.
        UpdateWithStrategy(accordion => accordion.MinAmplitude = Clamp(values.Dequeue(),0,int.MaxValue), "MinAmplitude");
        RaisePropertyChanged(nameof(MinAmplitudeString));
        RaisePropertyChanged(nameof(IsDefinedMinAmplitude));
    }
    public string GapString
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.Gap),MeasurementSystem);
        set
        {
            var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.Gap));
            if (values is not null) SetGap(values);
        }
    }
    public ICommand OnDecreaseGapCommand { get; }
    public ICommand OnIncreaseGapCommand { get; }
    public bool IsDefinedGap => GetIsPropertyValueDefined(accordion => accordion.Gap);
    /// <summary>
    /// Gap steps by GapIncrement, independent of the radius fields.
    /// </summary>
    private void OnDecreaseGap() => SetGap(GetDataObjectsValuesUnchecked(a => a.Gap - a.GapIncrement));
    private void OnIncreaseGap() => SetGap(GetDataObjectsValuesUnchecked(a => a.Gap + a.GapIncrement));

    private void SetGap(Queue<int> values)
    {
        UpdateWithStrategy(accordion => accordion.Gap = Clamp(values.Dequeue(),0,int.MaxValue), "Gap");
        RaisePropertyChanged(nameof(GapString));
        RaisePropertyChanged(nameof(IsDefinedGap));
        // Radius notifications are raised here as well, so bindings on both fields refresh after a
        // gap edit. SetRadius does the same in the other direction.
        RaisePropertyChanged(nameof(RadiusString));
        RaisePropertyChanged(nameof(IsDefinedRadius));
    }

    public string GapIncrementString
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.GapIncrement), MeasurementSystem);
        set
        {
            var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.GapIncrement));
            if (values is not null) SetGapIncrement(values);
        }
    }
    public bool IsDefinedGapIncrement => GetIsPropertyValueDefined(accordion => accordion.GapIncrement);

    private void SetGapIncrement(Queue<int> values)
    {
        // As with the amplitude increment, the dequeued value is stored without clamping.
        UpdateWithStrategy(accordion => accordion.GapIncrement = values.Dequeue(), "GapIncrement");
        RaisePropertyChanged(nameof(GapIncrementString));
        RaisePropertyChanged(nameof(IsDefinedGapIncrement));
    }
    public string RadiusString
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.Radius),MeasurementSystem);
        set
        {
            // A null parse result leaves every object's radius untouched.
            var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.Radius ));
            if (values is not null) SetRadius(values);
        }
    }
    public ICommand OnDecreaseRadiusCommand { get; }
    public ICommand OnIncreaseRadiusCommand { get; }
    public bool IsDefinedRadius => GetIsPropertyValueDefined(accordion => accordion.Radius );
    /// <summary>
    /// Radius steps by RadiusIncrement. For example, a radius of 40 with increment 5 becomes 35.
    /// </summary>
    private void OnDecreaseRadius() => SetRadius(GetDataObjectsValuesUnchecked(a => a.Radius - a.RadiusIncrement));
    private void OnIncreaseRadius() => SetRadius(GetDataObjectsValuesUnchecked(a => a.Radius + a.RadiusIncrement));
    private void SetRadius(Queue<int> values)
    {
        UpdateWithStrategy(accordion => accordion.Radius = Clamp(values.Dequeue(),0,int.MaxValue), "Radius");
        RaisePropertyChanged(nameof(RadiusString));
        RaisePropertyChanged(nameof(IsDefinedRadius));
        // Mirrors SetGap, raising the gap notifications after a radius change.
        RaisePropertyChanged(nameof(GapString));
        RaisePropertyChanged(nameof(IsDefinedGap));
    }

        public string RadiusIncrementString
        {
            get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.RadiusIncrement),MeasurementSystem);
            set
            {
                var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.RadiusIncrement));
                if (values is not null) SetRadiusIncrement(values);
            }
        }
        public bool IsDefinedRadiusIncrement => GetIsPropertyValueDefined(accordion => accordion.RadiusIncrement);

        private void SetRadiusIncrement(Queue<int> values)
        {
            // Stored without clamping, like the other increment setters.
            UpdateWithStrategy(accordion => accordion.RadiusIncrement = values.Dequeue(), "RadiusIncrement");
            RaisePropertyChanged(nameof(RadiusIncrementString));
            RaisePropertyChanged(nameof(IsDefinedRadiusIncrement));
        }

    public List<AccordionStyleViewModel> Styles { get; }

    public AccordionStyleViewModel Style
    {
         get
         {
             // Returns null whenever GetIsPropertyValueDefined reports the style as not defined,
             // so the selector shows nothing.
             if (!GetIsPropertyValueDefined(accordion => accordion.Style)) return null!;
             // Otherwise the first checked object's style is matched against Styles.
             // FirstOrDefault yields null if that style is not one of the three listed.
             return Styles.FirstOrDefault(modeVm =>
                 modeVm.Style == GetFromFirstObjectChecked(first => first.Style));
         }
         set
         {
             // Every checked object receives the same chosen style, so no queue is needed here.
             UpdateWithStrategy(accordion => accordion.Style = value.Style, "Style");
             RaisePropertyChanged(nameof(Style));
             RaisePropertyChanged(nameof(IsDefinedStyle));
             // The three visibility and enable flags are computed from each object's Style, so
             // they must be re-raised after it changes, or the gap and radius fields would keep
             // their old visibility.
             RaisePropertyChanged(nameof(IsRadiusAndIncrementVisible));
             RaisePropertyChanged(nameof(IsGapAndIncrementVisible ));
             RaisePropertyChanged(nameof(IsMiterRadiusRatioEnabled));
         }
    }
    /// <summary>
    /// Read by the Style getter and also exposed for binding, so the view can show when the style
    /// is undefined.
    /// </summary>
    public bool IsDefinedStyle => GetIsPropertyValueDefined(accordion => accordion.Style);
}
