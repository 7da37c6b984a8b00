/*
 * Binds the sawtooth tuning parameters of every selected accordion data object to the accordion
 * preview editor. Getters read the first data object and format lengths for the current
 * MeasurementSystem. Text setters turn the typed value into a queue holding one number per object,
 * seeded with the objects' current values, and hand it to a Set method. The Set method applies it
 * through UpdateWithStrategy and then raises change notifications for the text and its IsDefined
 * companion. The two boolean flags are written later on the WPF dispatcher, and two commands step
 * the actual height by each object's own amplitude increment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview;

internal class PreviewSawtoothViewModel : AccordionPreviewContainerViewModel
{
    public PreviewSawtoothViewModel(AccordionPreviewViewModel owner,
                                    LengthValueConverter lengthFormatter,
                                    global::Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters.SmartNumericDoubleConverter doubleConverter,
                                    DoublePercentageConvertor doublePercentageConvertor,
                                    PcbPropertiesSharedData propertiesSharedData,
                                    global::Melnotro.Designer.InteractiveProperties.Contracts.IAnalyticsService analyticsService) : base(owner,
                                                                                         lengthFormatter,
                                                                                         doubleConverter,
                                                                                         doublePercentageConvertor,
                                                                                         propertiesSharedData,
                                                                                         analyticsService)
    {
        // The commands take no parameter and call the private step methods below, which bypass
        // text parsing and build their queues straight from the objects.
        OnDecreaseToothActualHeightCommand = new SimpleCommand(OnDecreaseToothActualHeight);
        OnIncreaseToothActualHeightCommand = new SimpleCommand(OnIncreaseToothActualHeight);
    }

    /// <summary>
    /// Yields both the fixed labels and the current formatted values, so a search can match a label
    /// or a displayed number. Lazy iteration means IsSingleSideVisible and the value strings are
    /// read only when a caller enumerates.
    /// </summary>
    public override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.AccordionEditor_MinJoint;
        yield return Resources.AccordionEditor_ToothWidth;
        yield return Resources.AccordionEditor_MinHeight;
        yield return Resources.AccordionEditor_Angle;
        yield return Resources.AccordionEditor_ActualHeight;
        yield return Resources.AccordionEditor_Step;
        yield return Resources.AccordionEditor_SemOrDot;

        // The single-side label is offered only while that option is visible, so search results
        // never point at a hidden control.
        if (IsSingleSideVisible)
        {
            yield return Resources.AccordionEditor_SingleSide;
        }

        yield return Resources.AccordionEditor_FixedSize;

        yield return ToothMinJointString;
        yield return ToothWidthString;
        yield return ToothMinHeightString;
        yield return ToothAngleString;
        yield return ToothActualHeightString;
    }


    /// <summary>
    /// Depends only on isAutoTuning, so single-side is visible exactly when auto tuning is off.
    /// </summary>
    public bool IsSingleSideVisible => !isAutoTuning;

    /// <summary>
    /// Not cached: every read queries the internal options for the rounding feature flag.
    /// </summary>
    public bool IsSawtoothRoundingEnabled => DXP.GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.TraceTuning.Sawtooth.Rounding", false);

    public string ToothMinJointString
    {
        // Shows only the first data object's value. Whether all objects share it is reported
        // separately by IsDefinedToothMinJoint.
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(static first => first.ToothMinJoint), MeasurementSystem);
        set
        {
            // Each object's current value is passed in so GetLengthNumericValue can produce a
            // queue with one entry per object from a single typed string.
            Queue<int> values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(static a => a.ToothMinJoint));

            SetToothMinJoint(values);
        }
    }

    public bool IsDefinedToothMinJoint => GetIsPropertyValueDefined(static accordion => accordion.ToothMinJoint);

    private void SetToothMinJoint(Queue<int> values)
    {
        // The lambda dequeues one value each time it is applied. Queue order must therefore match
        // the order in which the update visits the objects, or values would land on the wrong
        // objects.
        UpdateWithStrategy(accordion => accordion.ToothMinJoint = values.Dequeue(), nameof(IAccordionDataObject.ToothMinJoint));

        // The text and its IsDefined flag are raised after the update so bindings re-read the new
        // state.
        RaisePropertyChanged(nameof(ToothMinJointString));
        RaisePropertyChanged(nameof(IsDefinedToothMinJoint));
    }

    public string ToothWidthString
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(static first => first.ToothWidth), MeasurementSystem);
        set
        {
            Queue<int> values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(static a => a.ToothWidth));

            SetToothWidth(values);
        }
    }

    public bool IsDefinedToothWidth => GetIsPropertyValueDefined(static accordion => accordion.ToothWidth);

    private void SetToothWidth(Queue<int> values)
    {
        UpdateWithStrategy(accordion => accordion.ToothWidth = values.Dequeue(), nameof(IAccordionDataObject.ToothWidth));

        RaisePropertyChanged(nameof(ToothWidthString));
        RaisePropertyChanged(nameof(IsDefinedToothWidth));
    }

    public string ToothMinHeightString
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(static first => first.ToothMinHeight), MeasurementSystem);
        set
        {
            Queue<int> values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(static a => a.ToothMinHeight));

            SetToothMinHeight(values);
        }
    }

    public bool IsDefinedToothMinHeight => GetIsPropertyValueDefined(static accordion => accordion.ToothMinHeight);

    private void SetToothMinHeight(Queue<int> values)
    {
        UpdateWithStrategy(accordion => accordion.ToothMinHeight = values.Dequeue(), nameof(IAccordionDataObject.ToothMinHeight));

        RaisePropertyChanged(nameof(ToothMinHeightString));
        RaisePropertyChanged(nameof(IsDefinedToothMinHeight));
    }

    public string ToothAngleString
    {
        // Unlike the length fields, the angle goes through the numeric converter with a null
        // parameter, so no measurement-system conversion applies.
        get => (string)doubleConverter.Convert(GetFromFirstObjectChecked(static first => first.ToothAngle), null);
        set
        {
            // The angle path builds a queue of doubles rather than ints, and SetToothAngle takes
            // that type.
            Queue<double> values = GetDoubleValue(value, GetDataObjectsValuesUnchecked(static a => a.ToothAngle));

            SetToothAngle(values);
        }
    }

    public bool IsDefinedToothAngle => GetIsPropertyValueDefined(static accordion => accordion.ToothAngle);

    private void SetToothAngle(Queue<double> values)
    {
        UpdateWithStrategy(accordion => accordion.ToothAngle = values.Dequeue(), nameof(IAccordionDataObject.ToothAngle));

        RaisePropertyChanged(nameof(ToothAngleString));
        RaisePropertyChanged(nameof(IsDefinedToothAngle));
    }

    public string ToothActualHeightString
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(static first => first.ToothActualHeight), MeasurementSystem);
        set
        {
            Queue<int> values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(static a => a.ToothActualHeight));

            SetToothActualHeight(values);
        }
    }

    public ICommand OnDecreaseToothActualHeightCommand { get; }

    public ICommand OnIncreaseToothActualHeightCommand { get; }

    public bool IsDefinedToothActualHeight => GetIsPropertyValueDefined(static accordion => accordion.ToothActualHeight);

    /// <summary>
    /// Each object moves by its own AmplitudeIncrement. For example, heights 100 and 50 with
    /// increments 30 and 10 become 70 and 40.
    /// </summary>
    private void OnDecreaseToothActualHeight() => SetToothActualHeight(GetDataObjectsValuesUnchecked(static a => a.ToothActualHeight - a.AmplitudeIncrement));

    /// <summary>
    /// Increasing mirrors decreasing, and the result still passes through the clamp in
    /// SetToothActualHeight.
    /// </summary>
    private void OnIncreaseToothActualHeight() => SetToothActualHeight(GetDataObjectsValuesUnchecked(static a => a.ToothActualHeight + a.AmplitudeIncrement));

    private void SetToothActualHeight(Queue<int> values)
    {
        // The lower bound of 0 stops a decrease from writing a negative height. A height of 20
        // with increment 30 gives -10, which is stored as 0. Typed values go through the same
        // clamp.
        UpdateWithStrategy(accordion => accordion.ToothActualHeight = Clamp(values.Dequeue(),
                                                                                 0,
                                                                                 int.MaxValue),
                           nameof(IAccordionDataObject.ToothActualHeight));

        RaisePropertyChanged(nameof(ToothActualHeightString));
        RaisePropertyChanged(nameof(IsDefinedToothActualHeight));
    }

    public string AmplitudeIncrementString
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(static first => first.AmplitudeIncrement), MeasurementSystem);
        set
        {
            // The increment is a length like the tooth sizes, so it parses through the same
            // per-object length path.
            Queue<int> values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(static a => a.AmplitudeIncrement));

            SetAmplitudeIncrement(values);
        }
    }

    public bool IsDefinedAmplitudeIncrement => GetIsPropertyValueDefined(static accordion => accordion.AmplitudeIncrement);

    private void SetAmplitudeIncrement(Queue<int> values)
    {
        UpdateWithStrategy(accordion => accordion.AmplitudeIncrement = values.Dequeue(), nameof(IAccordionDataObject.AmplitudeIncrement));

        RaisePropertyChanged(nameof(AmplitudeIncrementString));
        RaisePropertyChanged(nameof(IsDefinedAmplitudeIncrement));
    }

    public bool SingleSide
    {
        get => GetFromFirstObjectChecked(static first => first.SingleSide);
        // The setter returns at once and the write is queued at Background priority. Until that
        // runs, the getter still reports the old value.
        set => System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
        {
            // Validity is checked when the queued work runs, not when the setter was called,
            // because the selection may have changed in between.
            if (!DataObjectsValid)
            {
                return;
            }

            // Unlike the Set methods, this calls updateStrategy directly with owner.PropertyId and
            // every data object, assigning the same value to each.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                         accordion => accordion.SingleSide = value,
                                         owner.PropertyId,
                                         nameof(IAccordionDataObject.SingleSide),
                                         true);

            // Notifications come from inside the dispatcher callback, after the update has been
            // applied, so bindings see the written value.
            RaisePropertyChanged(nameof(SingleSide));
            RaisePropertyChanged(nameof(IsDefinedSingleSide));
        }, System.Windows.Threading.DispatcherPriority.Background);
    }

    public bool IsDefinedSingleSide => GetIsPropertyValueDefined(static accordion => accordion.SingleSide);

    public bool ToothFixedSize
    {
        get => GetFromFirstObjectChecked(static first => first.ToothFixedSize);
        // Follows the same deferred dispatcher pattern as SingleSide, including the validity check
        // at run time and notifications after the update.
        set => System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
        {
            if (!DataObjectsValid)
            {
                return;
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                         accordion => accordion.ToothFixedSize = value,
                                         owner.PropertyId,
                                         nameof(IAccordionDataObject.ToothFixedSize),
                                         true);

            RaisePropertyChanged(nameof(ToothFixedSize));
            RaisePropertyChanged(nameof(IsDefinedToothFixedSize));
        }, System.Windows.Threading.DispatcherPriority.Background);
    }

    public bool IsDefinedToothFixedSize => GetIsPropertyValueDefined(static accordion => accordion.ToothFixedSize);
}
