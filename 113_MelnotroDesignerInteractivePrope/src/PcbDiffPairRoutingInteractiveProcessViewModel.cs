/*
 * Serves as the view model for the differential-pair interactive routing property panel. Nearly
 * every property is read from or written to the underlying routing data objects through the
 * base-class helpers GetDataObjectPropertyValue and SetDataObjectPropertyValue. On top of those it
 * adds diff-pair state: a width choice list built from the rule's min, preferred and max widths,
 * plus up to five recently typed manual widths kept in a static list that every instance of the
 * class shares. OnReload rebuilds that choice list and WidthValueChanged extends it. Setters guard
 * each write with a per-property flag, and commands open the rule editor or navigate to the pair
 * or its class on the board.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Melnotro.Edp.Classes;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbDiffPairRoutingInteractiveProcessViewModel : BasePcbRoutingInteractiveProcessViewModel
    {
        /// <summary>
        /// Formats internal width and gap integers as display strings in the current
        /// MeasurementSystem, for the choice list and for DiffPairFormatedValue.
        /// </summary>
        private readonly LengthValueConverter lengthConverter;

        /// <summary>
        /// Rebuilt by OnReload and appended to by WidthValueChanged; each entry pairs a display
        /// string with the raw integer width.
        /// </summary>
        public ObservableCollection<AvailableWidthValue> AvailableWidthValues { get; } = new ObservableCollection<AvailableWidthValue>();
        public PcbDiffPairRoutingInteractiveProcessViewModel() : base()
        {
            lengthConverter = new LengthValueConverter();
        }

        /// <summary>
        /// Both lists are computed once per type; the second excludes Dynamic, so Dynamic is
        /// offered only when the first list is returned.
        /// </summary>
        private static readonly object[] AllPcbRoutingCornerStylePossibleValues = EnumValues.GetAsObjects<PcbRoutingCornerStyle>();
        private static readonly object[] QuickRoutingPcbRoutingCornerStylePossibleValues = EnumValues.GetAsObjectsExcept(PcbRoutingCornerStyle.Dynamic);
        /// <summary>
        /// Static, so manual widths entered in one panel appear in every instance after its next
        /// reload; it is kept newest first and never grows past MaxRecentValuesCount.
        /// </summary>
        private static readonly List<int> RecentWidthValues = new List<int>();
        private const int MaxRecentValuesCount = 5;
        private RelayCommand editDiffPairRuleCommand;
        private ICommand navigateToDiffPairInformationCommand;
        private bool isDiffPairInfoExpanded;

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(BasePcbRoutingInteractiveProcessBehavior),
                typeof(PcbRoutingInteractiveProcessPinSwappingBehavior),
                typeof(BasePcbRoutingInteractiveProcessFollowModeBehavior),
                typeof(PcbRoutingInteractiveProcessViaTypesBehavior),
                typeof(PcbDiffPairRoutingInteractiveProcessBehavior)
            };
        }

        /// <summary>
        /// Supplies the choice lists for two properties and defers every other property to the base
        /// implementation.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(System.Reflection.PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case nameof(PcbRoutingCornerStyle):
                    // All corner styles, Dynamic included, are offered only when the angle
                    // diff-pair router is available and the session is not quick routing; in any
                    // other case Dynamic is left out.
                    return PcbHelper.IsAngleDiffPairRouterAvailable()
                            && !IsQuickRouting
                        ? AllPcbRoutingCornerStylePossibleValues
                        : QuickRoutingPcbRoutingCornerStylePossibleValues;
                case nameof(StackedViaTemplate):
                    // Via templates come from the first data object alone; the result is null when
                    // there are no data objects or the first is not a
                    // BasePcbRoutingInteractiveProcessDataObject.
                    var firstDataObject = DataObjectsInternal?.FirstOrDefault();
                    return (firstDataObject as BasePcbRoutingInteractiveProcessDataObject)?.GetViaTemplates();
                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        /// <summary>
        /// Created lazily on first access and reused afterwards; its can-execute delegate always
        /// returns true.
        /// </summary>
        public ICommand EditDiffPairRuleCommand => editDiffPairRuleCommand ??= new RelayCommand(
            p => { ShowDiffPairRuleDialog(); },
            p => { return true;},
            nameof(EditDiffPairRuleCommand),
            this);

        private void ShowDiffPairRuleDialog()
        {
            // The comparison with true turns a null result, from missing data objects, into false,
            // so no notification is raised.
            bool result = DataObjects?.FirstOrDefault()?.EditDiffPairRule() == true;
            if (result)
            {
                // The rule text is recomputed only after an edit succeeds, because the formatted
                // value reads min and max width and gap from the rule.
                OnPropertyChanged(nameof(DiffPairFormatedValue));
            }
        }

        /// <summary>
        /// Shows "N/A" when no rule exists; otherwise it reads like "Width=a..b, Gap=c..d", with
        /// each bound converted to the current measurement system.
        /// </summary>
        public string DiffPairFormatedValue => DiffPairRuleExists ? $"Width={lengthConverter.Convert(MinWidth, MeasurementSystem)}..{lengthConverter.Convert(MaxWidth, MeasurementSystem)}, Gap={lengthConverter.Convert(MinGap, MeasurementSystem)}..{lengthConverter.Convert(MaxGap, MeasurementSystem)}" : "N/A";
        
        /// <summary>
        /// Yields "Quick Differential Pair Routing" when IsQuickRouting is set, otherwise
        /// "Differential Pair Routing".
        /// </summary>
        public override string DataObjectTypeDisplayName => (IsQuickRouting ? "Quick " : "") + "Differential Pair Routing";

        /// <summary>
        /// Maps a newly chosen width to a routing width mode and records unseen manual widths in
        /// the recent list and in the current choice list.
        /// </summary>
        protected override void WidthValueChanged(SmartNumericValue<int> newValue)
        {
            // Takes a snapshot of the current choice values so the membership test below does not
            // read the collection while it is being changed.
            var availableValues = AvailableWidthValues.ToArray().Select(x => x.Value).ToArray();
            var intValue = (int)newValue;
            // The checks run in order Min, Preferred, Max, so when two rule widths are equal the
            // earlier mode wins; for example, Min equal to Preferred selects the Min mode.
            if (intValue == MinWidth)
            {
                RoutingWidthMode = RT_PCB.TRoutingWidthMode.emRoutingWidthModeMin;
            }
            else if (intValue == PreferredWidth)
            {
                RoutingWidthMode = RT_PCB.TRoutingWidthMode.emRoutingWidthModePreferred;
            }
            else if (intValue == MaxWidth)
            {
                RoutingWidthMode = RT_PCB.TRoutingWidthMode.emRoutingWidthModeMax;
            }
            else
            {
                RoutingWidthMode = RT_PCB.TRoutingWidthMode.emRoutingWidthModeManual;
            
                // A width already present, whether a rule width or an earlier manual width, is not
                // added again, so reselecting it leaves both lists unchanged.
                if (!availableValues.Contains(intValue))
                {
                    // When the list is full, the oldest entry at the end is dropped before the new
                    // one goes to the front; for example, [a,b,c,d,e] plus f becomes [f,a,b,c,d].
                    if (RecentWidthValues.Count == MaxRecentValuesCount)
                    {
                        RecentWidthValues.RemoveAt(MaxRecentValuesCount-1);
                    }
                    RecentWidthValues.Insert(0,intValue);
                    // The new entry is appended to the end of the visible list, while the recent
                    // list keeps it first; the next reload puts it back in recent order.
                    AvailableWidthValues.Add(new AvailableWidthValue(lengthConverter.Convert(intValue,MeasurementSystem)?.ToString(), intValue));
                }
            }
        }

        /// <summary>
        /// Builds the choice list in the fixed order Min, Pref, Max, followed by recent widths
        /// newest first.
        /// </summary>
        private void FillAvailableWidthValues()
        {
            // int.MaxValue marks a rule width that is absent, so that entry is skipped; with no
            // data objects the getters return 0, which is not skipped, so 0 entries are added.
            if (MinWidth != int.MaxValue)
            {
                AvailableWidthValues.Add(new AvailableWidthValue(lengthConverter.Convert(MinWidth,MeasurementSystem)?.ToString(),MinWidth)
                {
                    IsPredefined = true,
                    Description = "Min"
                });
            }
            if (PreferredWidth != int.MaxValue)
            {
                AvailableWidthValues.Add(new AvailableWidthValue(lengthConverter.Convert(PreferredWidth,MeasurementSystem)?.ToString(),PreferredWidth)
                {
                    IsPredefined = true,
                    Description = "Pref"
                });
            }
            if (MaxWidth != int.MaxValue)
            {
                AvailableWidthValues.Add(new AvailableWidthValue(lengthConverter.Convert(MaxWidth,MeasurementSystem)?.ToString(),MaxWidth)
                {
                    IsPredefined = true,
                    Description = "Max"
                });
            }

            // Recent entries carry no IsPredefined flag or Description, which keeps them apart
            // from the rule-derived entries.
            foreach (var recentValue in RecentWidthValues)
            {
                AvailableWidthValues.Add(new AvailableWidthValue(lengthConverter.Convert(recentValue,MeasurementSystem)?.ToString(),recentValue));
            }
        }

        /// <summary>
        /// The command can execute only when the panel is not in dialog mode.
        /// </summary>
        public virtual ICommand NavigateToDiffPairInformationCommand => navigateToDiffPairInformationCommand ??= new Melnotro.Controls.Wpf.RelayCommand<string>(NavigateToDiffPairInformation, p => !IsDialogMode);

        /// <summary>
        /// The parameter names which target to open: the pair itself or its class; any other value
        /// does nothing but is still timed.
        /// </summary>
        private void NavigateToDiffPairInformation(string param)
        {
            var startTime = StartRecordTime();
            try
            {
                var dataObject = DataObjects?.FirstOrDefault();
                switch (param)
                {
                    case nameof(DiffPairName):
                        // The pair is located by both its class name and its own name on the first
                        // data object's board.
                        PcbHelper.NavigateToDiffPair(dataObject?.CurrentBoard, DiffPairClassName, DiffPairName, false);
                        break;
                    case nameof(DiffPairClassName):
                        PcbHelper.NavigateToDiffPairClass(dataObject?.CurrentBoard, DiffPairClassName);
                        break;
                }
            }
            finally
            {
                // Placed in finally so the elapsed time is recorded even when navigation throws.
                StopRecordTime(startTime, nameof(NavigateToDiffPairInformationCommand));
            }
        }

        /// <summary>
        /// Clears first so that reloads do not stack up duplicate entries; the collection
        /// notification is raised last so bindings read the rebuilt list.
        /// </summary>
        protected override void OnReload()
        {
            AvailableWidthValues.Clear();
            FillAvailableWidthValues();
            base.OnReload();
            OnPropertyChanged(nameof(AvailableWidthValues));
        }
        

        /// <summary>
        /// Availability is checked across all data objects through the shared helper, with a null
        /// primitive counting as unavailable.
        /// </summary>
        public bool IsDiffPairNameAvailable =>
            NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects, prim => prim?.IsDiffPairAvailable == true);

        public bool IsDiffPairClassAvailable =>
            NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects, prim => prim?.IsDiffPairClassAvailable == true);

        /// <summary>
        /// A data object with no class list contributes an empty list rather than null.
        /// </summary>
        public List<string> DiffPairClasses =>
            NetInformationSourceViewModel.GetSharedClasses(DataObjects, prim => prim?.DiffPairClasses ?? new List<string>());

        public bool IsDiffPairInfoExpanded
        {
            get { return isDiffPairInfoExpanded;}
            set
            {
                isDiffPairInfoExpanded = value;
                OnPropertyChanged(nameof(IsDiffPairInfoExpanded));
            }
        }

        /// <summary>
        /// Reads DiffPairClasses twice, and each read calls the helper again over the data objects.
        /// </summary>
        public bool IsMultipleDiffPairClasses => DiffPairClasses != null && DiffPairClasses.Count > 1;

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbDiffPairRoutingInteractiveProcessDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbDiffPairRoutingInteractiveProcessDataObject> DataObjects
        {
            // Cast is lazy, so an element of another type throws only when the sequence is
            // enumerated.
            get => DataObjectsInternal?.Cast<PcbDiffPairRoutingInteractiveProcessDataObject>();
            set
            {
                // Assigning the same instance again is ignored, so no change notification is
                // raised for it.
                if (ReferenceEquals(DataObjectsInternal, value)) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }
        #region Generated Properties
        public string DiffPairName => GetDiffPairName();

        public string DiffPairClassName => GetDiffPairClassName();

        /// <summary>
        /// Blocks re-entry: a set that arrives while SetShowLengthGauge is still running, for
        /// example from a binding reacting to its notification, is dropped.
        /// </summary>
        private bool supressShowLengthGauge;
        public bool ShowLengthGauge
        {
            get { return GetShowLengthGauge(); }
            set
            {
                if (!supressShowLengthGauge)
                {
                    try
                    {
                        supressShowLengthGauge = true;
                        SetShowLengthGauge(value);
                    }
                    finally
                    {
                        // Reset in finally so a throwing write does not leave the property
                        // permanently locked.
                        supressShowLengthGauge = false;
                    }
                }
            }
        }

        public int MinWidth => GetMinWidth();

        public int MaxWidth => GetMaxWidth();

        public int PreferredWidth => GetPreferredWidth();

        public bool DiffPairRuleExists => GetDiffPairRuleExists();

        /// <summary>
        /// Same re-entry guard as supressShowLengthGauge, applied to GapMode writes.
        /// </summary>
        private bool supressGapMode;
        public RT_PCB.TRoutingDiffPairGapMode GapMode
        {
            get { return GetGapMode(); }
            set
            {
                if (!supressGapMode)
                {
                    try
                    {
                        supressGapMode = true;
                        SetGapMode(value);
                    }
                    finally
                    {
                        supressGapMode = false;
                    }
                }
            }
        }

        public int MinGap => GetMinGap();

        public int MaxGap => GetMaxGap();

        public bool IsProjectAvailableForPinSwap => GetIsProjectAvailableForPinSwap();

        public string PinSwapperError => GetPinSwapperError();

        /// <summary>
        /// The error is shown exactly when the project is not available for pin swap.
        /// </summary>
        public bool ShowPinSwapperError => !IsProjectAvailableForPinSwap;
        #endregion Generated Properties

        #region Generated Getters & Setters

        /// <summary>
        /// Like every getter in this region, it returns the type's default (null, false or 0) when
        /// no data objects are loaded, and otherwise casts whatever the base helper returns.
        /// </summary>
        private string GetDiffPairName()
        {
            if (DataObjectsInternal == null) return default;
            return (string)GetDataObjectPropertyValue(nameof(DiffPairName));
        }

        private string GetDiffPairClassName()
        {
            if (DataObjectsInternal == null) return default;
            return (string)GetDataObjectPropertyValue(nameof(DiffPairClassName));
        }

        private bool GetShowLengthGauge()
        {
            if (DataObjectsInternal == null) return default;
            return (bool)GetDataObjectPropertyValue(nameof(ShowLengthGauge));
        }

        /// <summary>
        /// Writes through to the data objects and then notifies, so bindings re-read the value the
        /// data objects now report.
        /// </summary>
        private void SetShowLengthGauge(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ShowLengthGauge), newValue);
            OnPropertyChanged(nameof(ShowLengthGauge));
        }

        private int GetMinWidth()
        {
            if (DataObjectsInternal == null) return default;
            return (int)GetDataObjectPropertyValue(nameof(MinWidth));
        }

        private int GetMaxWidth()
        {
            if (DataObjectsInternal == null) return default;
            return (int)GetDataObjectPropertyValue(nameof(MaxWidth));
        }

        private int GetPreferredWidth()
        {
            if (DataObjectsInternal == null) return default;
            return (int)GetDataObjectPropertyValue(nameof(PreferredWidth));
        }

        private bool GetDiffPairRuleExists()
        {
            if (DataObjectsInternal == null) return default;
            return (bool)GetDataObjectPropertyValue(nameof(DiffPairRuleExists));
        }

        private RT_PCB.TRoutingDiffPairGapMode GetGapMode()
        {
            if (DataObjectsInternal == null) return default;
            return (RT_PCB.TRoutingDiffPairGapMode)GetDataObjectPropertyValue(nameof(GapMode));
        }

        private void SetGapMode(RT_PCB.TRoutingDiffPairGapMode newValue)
        {
            SetDataObjectPropertyValue(nameof(GapMode), newValue);
            OnPropertyChanged(nameof(GapMode));
        }

        private int GetMinGap()
        {
            if (DataObjectsInternal == null) return default;
            return (int)GetDataObjectPropertyValue(nameof(MinGap));
        }

        private int GetMaxGap()
        {
            if (DataObjectsInternal == null) return default;
            return (int)GetDataObjectPropertyValue(nameof(MaxGap));
        }

        private bool GetIsProjectAvailableForPinSwap()
        {
            if (DataObjectsInternal == null) return default;
            return (bool)GetDataObjectPropertyValue(nameof(IsProjectAvailableForPinSwap));
        }

        private string GetPinSwapperError()
        {
            if (DataObjectsInternal == null) return default;
            return (string)GetDataObjectPropertyValue(nameof(PinSwapperError));
        }

        private void OnMiterSizeChanged()
        {
            // The value is written with the invariant culture so it does not depend on the locale;
            // for example, 0.5 is sent as "0.5" followed by ".IPP".
            AnalyticsService?.TrackRawFeature("Routing.Interactive.MiterRatio", MiterSize.ToString(CultureInfo.InvariantCulture) + ".IPP");
        }

        private bool supressMiterSize;
        [ConverterType("RationValueConverter")]
        public SmartNumericValue<double> MiterSize
        {
            get { return GetMiterSize(); }
            set
            {
                if (!supressMiterSize)
                {
                    try
                    {
                        supressMiterSize = true;
                        SetMiterSize(value);
                    }
                    finally
                    {
                        supressMiterSize = false;
                    }
                    // Runs only for the outermost set, after the guard is released; it is skipped
                    // when SetMiterSize throws.
                    OnMiterSizeChanged();
                }
            }
        }

        private SmartNumericValue<double> GetMiterSize()
        {
            if (DataObjectsInternal == null) return default;
            // The stored object is unboxed as a double before conversion, so it must be a boxed
            // double and not some other numeric type.
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(MiterSize));
        }

        private void SetMiterSize(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(MiterSize), newValue);
            OnPropertyChanged(nameof(MiterSize));
        }

        public List<PcbRoutingRulesWrapper> AvailableRules => GetAvailableRules();

        private List<PcbRoutingRulesWrapper> GetAvailableRules()
        {
            if (DataObjectsInternal == null) return default;
            return (List<PcbRoutingRulesWrapper>)GetDataObjectPropertyValue(nameof(AvailableRules));
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<long> PositiveNetLength => GetPositiveNetLength();

        [ConverterType("LengthConverter")]
        public SmartNumericValue<long> NegativeNetLength => GetNegativeNetLength();

        private SmartNumericValue<long> GetPositiveNetLength()
        {
            if (DataObjectsInternal == null) return default;
            // The stored object must be a boxed long, because it is unboxed as long before being
            // wrapped in SmartNumericValue.
            return (SmartNumericValue<long>)(long)GetDataObjectPropertyValue(nameof(PositiveNetLength));
        }

        private SmartNumericValue<long> GetNegativeNetLength()
        {
            if (DataObjectsInternal == null) return default;
            return (SmartNumericValue<long>)(long)GetDataObjectPropertyValue(nameof(NegativeNetLength));
        }

        [ConverterType("PcbDelayValueConverter")]
        public double PositiveNetDelay => GetPositiveNetDelay();

        [ConverterType("PcbDelayValueConverter")]
        public double NegativeNetDelay => GetNegativeNetDelay();

        /// <summary>
        /// Returns 0 with no data objects; otherwise the stored object must be a boxed double for
        /// the unboxing cast to succeed.
        /// </summary>
        private double GetPositiveNetDelay()
        {
            if (DataObjectsInternal == null) return default;
            return (double)GetDataObjectPropertyValue(nameof(PositiveNetDelay));
        }

        private double GetNegativeNetDelay()
        {
            if (DataObjectsInternal == null) return default;
            return (double)GetDataObjectPropertyValue(nameof(NegativeNetDelay));
        }
        #endregion Generated Getters & Setters
    }
}
