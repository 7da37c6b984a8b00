/*
 * Abstract base for accordion preview view models that read values from the owner's checked data
 * objects and write user edits back through the shared update strategy. Text from the view is
 * parsed by the injected converters. These throw ValidationException on bad input, so no object is
 * changed. Parsed values are then applied per object via UpdateWithStrategy before change
 * notifications are raised. The miter radius ratio is handled here for every subclass, from the
 * text box and from the increase and decrease commands, and search text changes on the owner are
 * forwarded so bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using JetBrains.Annotations;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview ;

internal abstract class AccordionPreviewContainerViewModel : ViewModelBase<IAccordionDataObject>
{
    protected readonly AccordionPreviewViewModel owner;
    protected readonly LengthValueConverter lengthFormatter;
    protected readonly SmartNumericDoubleConverter doubleConverter;
    protected readonly DoublePercentageConvertor doublePercentageConvertor;
    protected readonly PcbPropertiesSharedData propertiesSharedData;
    protected readonly IAnalyticsService analyticsService;
    protected readonly IUpdateStrategy updateStrategy;

    /// <summary>
    /// Passed both to Convert for display and to TryConvertBack for parsing, so shown and typed
    /// values use the same factor and rounding.
    /// </summary>
    protected readonly DoubleConvertorPercentageSettings doubleConvertorPercentageSettings;

    /// <summary>
    /// Copied from the owner once at construction; later changes on the owner are not reflected
    /// here.
    /// </summary>
    protected bool isAutoTuning;

    /// <summary>
    /// The base receives a new array of the owner's checked objects taken at this moment, so
    /// objects checked later are not part of this view model.
    /// </summary>
    protected AccordionPreviewContainerViewModel(
        AccordionPreviewViewModel owner,
        LengthValueConverter lengthFormatter,
        SmartNumericDoubleConverter doubleConverter,
        DoublePercentageConvertor doublePercentageConvertor,
        PcbPropertiesSharedData propertiesSharedData,
        IAnalyticsService analyticsService)
        : base(owner.DataObjectsChecked.ToArray())
    {
        this.owner = owner;
        this.owner.PropertyChanged += OnOwnerPropertyChanged;
        this.lengthFormatter = lengthFormatter;
        this.doubleConverter = doubleConverter;
        this.doublePercentageConvertor = doublePercentageConvertor;
        this.propertiesSharedData = propertiesSharedData;
        this.analyticsService = analyticsService;

        // Taken once from the shared data; every edit made through UpdateWithStrategy goes through
        // this instance.
        updateStrategy = propertiesSharedData.UpdateStrategy;
        
        isAutoTuning = owner.IsAutoTuning;
        doubleConvertorPercentageSettings = new DoubleConvertorPercentageSettings
        {
            Factor = 100,
            RoundDigits = 2
        };

        OnDecreaseMiterRadiusRatioCommand = new SimpleCommand(OnDecreaseMiterRadiusRatio);
        OnIncreaseMiterRadiusRatioCommand = new SimpleCommand(OnIncreaseMiterRadiusRatio);
    }

    public string SearchText => owner.SearchText;

    /// <summary>
    /// Length parsing relies on this, and it is read from the first checked object only.
    /// </summary>
    public MeasurementSystem MeasurementSystem => GetFromFirstObjectChecked(first => first.MeasurementSystem);

    public bool IsPreviewImageVisible => GetIsPropertyValueDefined(accordion => accordion.IsDiffPairAccordion);
    /// <summary>
    /// Unlike IsPreviewImageVisible, this is true only when every checked object is a diff pair
    /// accordion; with no checked objects, All returns true.
    /// </summary>
    public bool IsAllDiffPairAccordion => DataObjectsChecked.All(accordion => accordion.IsDiffPairAccordion);

    public abstract IEnumerable<string> GetSearchableStrings();

    public void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    private void OnOwnerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only SearchText is forwarded; other owner property changes are ignored.
        if (e.PropertyName.Equals(nameof(AccordionPreviewViewModel.SearchText)))
        {
            RaisePropertyChanged(nameof(SearchText));
        }
    }

    protected void UpdateWithStrategy(Action<IAccordionDataObject> action, string analyticsPropName)
    {
        // The action is aimed at DataObjectsUnchecked and is passed along with the owner's
        // PropertyId and the analytics property name.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, action, owner.PropertyId, analyticsPropName, true);
    }
    
    protected Queue<int> GetLengthNumericValue(string stringValue, IReadOnlyCollection<int> currentValues)
    {
        // When the text cannot be parsed, the converter's result is thrown as ValidationException,
        // so callers never apply a value.
        if (!lengthFormatter.TryConvertBack(stringValue, MeasurementSystem, currentValues, out Queue<int> queue, out var result))
        {
            throw new ValidationException(result);
        }
        return queue;
    }
    
    protected double GetDoublePercentageValue(string stringValue)
    {
        if (!doublePercentageConvertor.TryConvertBack(stringValue, doubleConvertorPercentageSettings, out double newValue, out var result))
        {
            throw new ValidationException(result);
        }
        return newValue;
    }

    protected Queue<double> GetDoubleValue(string stringValue, IReadOnlyCollection<double> currentValues)
    {
        if (!doubleConverter.TryConvertBack(stringValue, currentValues, out Queue<double> newValues, out var result))
        {
            throw new ValidationException(result);
        }
        return newValues;
    }

    public string MiterRadiusRatioString
    {
        get => (string)doublePercentageConvertor.Convert(GetFromFirstObjectChecked(first => first.MiterRadiusRatio), doubleConvertorPercentageSettings);
        set
        {
            // Parsing happens first, so invalid text throws before any object is touched.
            var newRatio = GetDoublePercentageValue(value);
            SetMiterRadiusRatio(newRatio);
        }
    }

    public ICommand OnDecreaseMiterRadiusRatioCommand { get; }
    public ICommand OnIncreaseMiterRadiusRatioCommand { get; }

    public bool IsDefinedMiterRadiusRatio => GetIsPropertyValueDefined(accordion => accordion.MiterRadiusRatio);

    /// <summary>
    /// Each object steps by its own MiterIncrement, so a ratio of 10 with an increment of 2 becomes
    /// 8; the result is clamped again when applied.
    /// </summary>
    private void OnDecreaseMiterRadiusRatio() => SetMiterRadiusRatio(
        GetDataObjectsValuesUnchecked(a =>
            a.MiterRadiusRatio - a.MiterIncrement));

    private void OnIncreaseMiterRadiusRatio() => SetMiterRadiusRatio(
        GetDataObjectsValuesUnchecked(a => 
            a.MiterRadiusRatio + a.MiterIncrement));

    private void SetMiterRadiusRatio(double value)
    {
        // Keeps the ratio within 0 to 50, so 60 becomes 50 and -5 becomes 0.
        value = Clamp(value, 0, 50);
        UpdateWithStrategy(accordion => accordion.MiterRadiusRatio = value, nameof(IAccordionDataObject.MiterRadiusRatio));
        RaisePropertyChanged(nameof(MiterRadiusRatioString));
        RaisePropertyChanged(nameof(IsDefinedMiterRadiusRatio));
    }

    private void SetMiterRadiusRatio(Queue<double> values)
    {
        // Each invocation of the action dequeues the next value, so the queue's order must match
        // the order in which the update strategy visits the objects.
        UpdateWithStrategy(accordion => accordion.MiterRadiusRatio = Clamp(values.Dequeue(), 0, 50), nameof(IAccordionDataObject.MiterRadiusRatio));
        RaisePropertyChanged(nameof(MiterRadiusRatioString));
        RaisePropertyChanged(nameof(IsDefinedMiterRadiusRatio));
    }

    // Math.Clamp, which net48 lacks.
    protected static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

    /// <summary>
    /// A NaN value fails both comparisons and is returned unchanged.
    /// </summary>
    protected static double Clamp(double value, double min, double max) => value < min ? min : value > max ? max : value;

    /// <summary>
    /// Display only: the value comes from the first checked object and is formatted with the same
    /// settings as the ratio.
    /// </summary>
    public string MiterIncrementString => (string)doublePercentageConvertor.Convert(GetFromFirstObjectChecked(first => first.MiterIncrement), doubleConvertorPercentageSettings);

    public bool IsDefinedMiterIncrement => GetIsPropertyValueDefined(accordion => accordion.MiterIncrement);
}
