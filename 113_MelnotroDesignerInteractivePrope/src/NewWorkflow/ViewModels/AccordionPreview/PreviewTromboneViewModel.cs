/*
 * Backs the trombone accordion preview editor by exposing the checked accordion objects' gap,
 * radius, their increments, style, single-side flag and output trace count as bindable strings,
 * flags and commands. Getters read the first checked object. Setters and the step commands build
 * new values, push them through UpdateWithStrategy, and then raise change notifications for every
 * property that depends on them. Style decides which controls apply: any Round object switches
 * editing from gap to radius. Face-filling mode, read from the owner, swaps the style controls for
 * output trace count, and GetSearchableStrings follows the same visibility.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview;

internal class PreviewTromboneViewModel : AccordionPreviewContainerViewModel
{
    public PreviewTromboneViewModel(AccordionPreviewViewModel owner, LengthValueConverter lengthFormatter,
        SmartNumericDoubleConverter doubleConverter,
        DoublePercentageConvertor doublePercentageConvertor, PcbPropertiesSharedData propertiesSharedData,
        IAnalyticsService analyticsService)
        : base(owner, lengthFormatter, doubleConverter, doublePercentageConvertor, propertiesSharedData, analyticsService)
    {
        // An object whose style is none of these three entries leaves the Style selector empty.
        Styles = new List<AccordionStyleViewModel>
        {
            new(TAccordionStyle.TAS_Miter, Resources.AccordionEditor_Miter_DegLines),
            new(TAccordionStyle.TAS_Arcs, Resources.AccordionEditor_Miter_Arcs),
            new(TAccordionStyle.TAS_Round, Resources.AccordionEditor_Miter_Round)
        };

        // Gap and radius commands step each object by its own increment; the output trace count
        // commands step by one.
        OnDecreaseGapCommand = new SimpleCommand(OnDecreaseGap);
        OnIncreaseGapCommand = new SimpleCommand(OnIncreaseGap);

        OnDecreaseRadiusCommand = new SimpleCommand(OnDecreaseRadius);
        OnIncreaseRadiusCommand = new SimpleCommand(OnIncreaseRadius);

        OnDecreaseOutputTracesCountCommand = new SimpleCommand(OnDecreaseOutputTracesCount);
        OnIncreaseOutputTracesCountCommand = new SimpleCommand(OnIncreaseOutputTracesCount);
    }

    /// <summary>
    /// Yields labels and current values only for the controls the current mode shows, so a search
    /// matches what is on screen; Style?.Name yields null when the style is undefined.
    /// </summary>
    public override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.AccordionEditor_Step;
        yield return Resources.AccordionEditor_Space;
        yield return Resources.AccordionEditor_Miter;
        yield return Resources.AccordionEditor_1or2;
        yield return Resources.AccordionEditor_3or4;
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

        if (!IsFaceFilling)
        {
            yield return Resources.AccordionEditor_Style;
            yield return Style?.Name;

            if (IsSingleSideVisible)
            {
                yield return Resources.AccordionEditor_SingleSide;
            }
        }
        else
        {
            yield return Resources.AccordionEditor_OutputTracesCount;
            yield return OutputTracesCountString;
        }
    }

    public bool IsSingleSideVisible => !isAutoTuning;

    /// <summary>
    /// Any-Round shows the radius controls while All-not-Round shows the gap controls, so only one
    /// pair is visible: with checked styles Miter and Round, radius shows and gap hides. With no
    /// checked objects Any is false and All is true, so gap shows.
    /// </summary>
    public bool IsRadiusAndIncrementVisible =>
        DataObjectsChecked.Any(accordion => accordion.Style == TAccordionStyle.TAS_Round);

    public bool IsGapAndIncrementVisible =>
        DataObjectsChecked.All(accordion => accordion.Style != TAccordionStyle.TAS_Round);

    /// <summary>
    /// Uses the same test as IsGapAndIncrementVisible, so the miter/radius ratio is editable only
    /// when no checked object is Round.
    /// </summary>
    public bool IsMiterRadiusRatioEnabled => DataObjectsChecked.All(accordion => accordion.Style != TAccordionStyle.TAS_Round);

    #region Gap

    public string GapString
    {
        // Shows the first checked object's gap in the current measurement system, even when
        // several objects are checked.
        get => lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.Gap), MeasurementSystem);
        set
        {
            // Turns the typed text and the objects' current gaps into one value per object, which
            // SetGap consumes in order.
            Queue<int> values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.Gap));
            SetGap(values);
        }
    }

    public ICommand OnDecreaseGapCommand { get; }
    public ICommand OnIncreaseGapCommand { get; }

    public bool IsDefinedGap => GetIsPropertyValueDefined(accordion => accordion.Gap);

    private void OnDecreaseGap()
    {
        // Each object steps by its own increment: gaps 10 and 20 with increment 5 become 5 and 15,
        // keeping their difference.
        SetGap(GetDataObjectsValuesUnchecked(a => a.Gap - a.GapIncrement));
    }

    private void OnIncreaseGap()
    {
        SetGap(GetDataObjectsValuesUnchecked(a => a.Gap + a.GapIncrement));
    }

    private void SetGap(Queue<int> values)
    {
        // Each call of the lambda dequeues one value, so the queue must hold one value per object
        // UpdateWithStrategy visits, in the same order, or Dequeue throws on an empty queue. The
        // clamp bounds keep a decrease from going below zero: gap 3 minus increment 5 is stored as
        // 0.
        UpdateWithStrategy(accordion => { accordion.Gap = Clamp(values.Dequeue(), 0, int.MaxValue); }, nameof(IAccordionDataObject.Gap));
        RaisePropertyChanged(nameof(GapString));
        RaisePropertyChanged(nameof(IsDefinedGap));

        // Radius notifications are raised too, so views bound to radius re-read it after a gap
        // change.
        RaisePropertyChanged(nameof(RadiusString));
        RaisePropertyChanged(nameof(IsDefinedRadius));
    }

    #endregion

    #region GapIncrement

    public string GapIncrementString
    {
        get => lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.GapIncrement), MeasurementSystem);
        set
        {
            Queue<int> values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.GapIncrement));
            SetGapIncrement(values);
        }
    }

    public bool IsDefinedGapIncrement => GetIsPropertyValueDefined(accordion => accordion.GapIncrement);

    private void SetGapIncrement(Queue<int> values)
    {
        UpdateWithStrategy(accordion => { accordion.GapIncrement = values.Dequeue(); }, nameof(IAccordionDataObject.GapIncrement));
        RaisePropertyChanged(nameof(GapIncrementString));
        RaisePropertyChanged(nameof(IsDefinedGapIncrement));
    }

    #endregion

    #region Radius

    public string RadiusString
    {
        get => lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.Radius), MeasurementSystem);
        set
        {
            Queue<int> values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.Radius));
            SetRadius(values);
        }
    }

    public ICommand OnDecreaseRadiusCommand { get; }
    public ICommand OnIncreaseRadiusCommand { get; }

    public bool IsDefinedRadius => GetIsPropertyValueDefined(accordion => accordion.Radius);

    private void OnDecreaseRadius()
    {
        // Mirrors the gap commands: each object moves by its own radius increment, and SetRadius
        // clamps the result at zero.
        SetRadius(GetDataObjectsValuesUnchecked(a => a.Radius - a.RadiusIncrement));
    }

    private void OnIncreaseRadius()
    {
        SetRadius(GetDataObjectsValuesUnchecked(a => a.Radius + a.RadiusIncrement));
    }

    private void SetRadius(Queue<int> values)
    {
        UpdateWithStrategy(accordion => { accordion.Radius = Clamp(values.Dequeue(), 0, int.MaxValue); }, nameof(IAccordionDataObject.Radius));
        RaisePropertyChanged(nameof(RadiusString));
        RaisePropertyChanged(nameof(IsDefinedRadius));

        RaisePropertyChanged(nameof(GapString));
        RaisePropertyChanged(nameof(IsDefinedGap));
    }

    #endregion

    #region radiusIncrement

    public string RadiusIncrementString
    {
        get => lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.RadiusIncrement), MeasurementSystem);
        set
        {
            Queue<int> values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(a => a.RadiusIncrement));
            SetRadiusIncrement(values);
        }
    }

    public bool IsDefinedRadiusIncrement => GetIsPropertyValueDefined(accordion => accordion.RadiusIncrement);

    private void SetRadiusIncrement(Queue<int> values)
    {
        UpdateWithStrategy(accordion => { accordion.RadiusIncrement = values.Dequeue(); }, nameof(IAccordionDataObject.RadiusIncrement));
        RaisePropertyChanged(nameof(RadiusIncrementString));
        RaisePropertyChanged(nameof(IsDefinedRadiusIncrement));
    }

    #endregion

    #region isFaceFilling

    /// <summary>
    /// Read from the owner on each access; GetSearchableStrings uses it to choose between the style
    /// controls and the output trace count.
    /// </summary>
    public bool IsFaceFilling => owner.IsFaceFilling;

    #endregion

    #region style

    public List<AccordionStyleViewModel> Styles { get; }

    public AccordionStyleViewModel? Style
    {
        get
        {
            // Returns null instead of matching when the style is reported undefined, so the
            // selector shows no entry.
            if(!GetIsPropertyValueDefined(accordion => accordion.Style))
            {
                return null;
            }

            // FirstOrDefault yields null when the first checked object's style is not one of the
            // three Styles entries.
            return Styles.FirstOrDefault(modeVm => modeVm.Style == GetFromFirstObjectChecked(first => first.Style));
        }
        set
        {
            // After the update, the visibility and enabled flags are raised as well, since each of
            // them is computed from the checked objects' styles.
            UpdateWithStrategy(accordion =>
            {
                accordion.Style = value.Style;
            }, nameof(Style));
            RaisePropertyChanged(nameof(Style));
            RaisePropertyChanged(nameof(IsDefinedStyle));
            RaisePropertyChanged(nameof(IsRadiusAndIncrementVisible));
            RaisePropertyChanged(nameof(IsGapAndIncrementVisible));
            RaisePropertyChanged(nameof(IsMiterRadiusRatioEnabled));
        }
    }

    public bool IsDefinedStyle => GetIsPropertyValueDefined(accordion => accordion.Style);

    #endregion

    public bool SingleSide
    {
        get => GetFromFirstObjectChecked(first => first.SingleSide);
        set
        {
            UpdateWithStrategy(accordion => { accordion.SingleSide = value; }, nameof(SingleSide));
            RaisePropertyChanged(nameof(SingleSide));
            RaisePropertyChanged(nameof(IsDefinedSingleSide));
        }
    }

    public bool IsDefinedSingleSide => GetIsPropertyValueDefined(accordion => accordion.SingleSide);

    #region OutputTracesCount(in FaceFilling mode)

    public string OutputTracesCountString
    {
        // The first checked object must be a PcbAccordionDataObject, or the cast throws
        // InvalidCastException.
        get => GetFromFirstObjectChecked(first => ((PcbAccordionDataObject)first).OutputTracesCount).ToString();

        set
        {
            // Accepts only an invariant-culture integer with an optional sign and surrounding
            // whitespace: "12" passes, while "1.5" or "abc" raise ValidationException before
            // anything changes.
            if(!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
            {
                throw new ValidationException("Input string was not in correct format");
            }

            SetOutputTracesCount(result);
        }
    }

    public ICommand OnDecreaseOutputTracesCountCommand { get; }
    public ICommand OnIncreaseOutputTracesCountCommand { get; }

    private void OnDecreaseOutputTracesCount()
    {
        // Steps from the first object's count, so each updated object gets that same value: counts
        // 3 and 7 both become 2 on decrease.
        SetOutputTracesCount(((PcbAccordionDataObject)FirstObjectUnchecked).OutputTracesCount - 1);
    }

    private void OnIncreaseOutputTracesCount()
    {
        SetOutputTracesCount(((PcbAccordionDataObject)FirstObjectUnchecked).OutputTracesCount + 1);
    }

    private void SetOutputTracesCount(int value)
    {
        // The count stops at zero: decreasing from 0 gives -1, which is stored as 0, and this one
        // value is applied to each object.
        value = Clamp(value, 0, int.MaxValue);

        UpdateWithStrategy(accordion => { ((PcbAccordionDataObject)accordion).OutputTracesCount = value; }, null);
        OnPropertyChanged(nameof(OutputTracesCountString));
    }

    #endregion
}
