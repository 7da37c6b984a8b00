/*
 * A view model for the interactive routing process panel, exposing the selected routing data
 * objects' net information, width rule and routing options as bindable properties. Each read-only
 * value goes through a private getter that returns a default when DataObjectsInternal is null, and
 * otherwise casts whatever GetDataObjectPropertyValue returns for that property name. Writable
 * options go through a guarded public setter and then a private setter, which writes with
 * SetDataObjectPropertyValue and raises change notification. For widths, OnReload rebuilds
 * AvailableWidthValues from the rule's min, preferred and max plus a static list of recently typed
 * widths, and WidthValueChanged maps a chosen width to a routing width mode and records new custom
 * widths. Commands open the width rule dialog and navigate to net, class or diff pair information.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes.Utils;
using DevExpress.Xpf.Editors;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    [WarmUp]
    public class PcbRoutingInteractiveProcessViewModel : BasePcbRoutingInteractiveProcessViewModel, IRoutingNetInfoViewModel
    {
        /// <summary>
        /// Cap on RecentWidthValues. Once the list reaches this size, the entry at the last index
        /// is dropped before a new one is inserted at the front.
        /// </summary>
        private const int MaxRecentValuesCount = 5;
        /// <summary>
        /// Static, so one list is shared by every instance of this view model and custom widths
        /// survive reloads. Entries are kept newest first.
        /// </summary>
        private static readonly List<int> RecentWidthValues = new List<int>();
        /// <summary>
        /// Turns integer widths into display strings for the current MeasurementSystem, both for
        /// the picker items and for WidthRuleFormatedValue.
        /// </summary>
        private readonly LengthValueConverter lengthConverter;
        /// <summary>
        /// Items offered by the width picker. OnReload rebuilds the collection, and
        /// WidthValueChanged appends custom widths to it between reloads.
        /// </summary>
        public ObservableCollection<AvailableWidthValue> AvailableWidthValues { get; } = new ObservableCollection<AvailableWidthValue>();
        
        public PcbRoutingInteractiveProcessViewModel()
        {
            lengthConverter = new LengthValueConverter();
        }

        /// <summary>
        /// A null data object is treated as having no classes, so it does not make the lambda
        /// throw.
        /// </summary>
        public List<string> NetClasses => NetInformationSourceViewModel.GetSharedClasses(DataObjects, prim => prim?.NetClasses ?? new List<string>());

        /// <summary>
        /// True only when there is more than one shared class, not for exactly one.
        /// </summary>
        public bool IsMultipleNetClasses => NetClasses != null && NetClasses.Count > 1;

        public bool IsNetNameAvailable => true;

        /// <summary>
        /// A null data object counts as not available.
        /// </summary>
        public bool IsNetClassNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects, prim => prim?.IsNetClassAvailable ?? false);

        public string DiffPairName => NetInformationSourceViewModel.GetNetInfoParamName(DataObjects, prim => prim?.DiffPairName);

        public bool IsDiffPairNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects, prim => prim?.IsDiffPairAvailable ?? false);

        public string DiffPairClassName => NetInformationSourceViewModel.GetNetInfoParamName(DataObjects, prim => prim?.DiffPairClassName);

        public List<string> DiffPairClasses => NetInformationSourceViewModel.GetSharedClasses(DataObjects, prim => prim?.DiffPairClasses ?? new List<string>());

        public bool IsMultipleDiffPairClasses => DiffPairClasses != null && DiffPairClasses.Count > 1;

        public bool IsBaseNetInfoAvailable { get; }

        /// <summary>
        /// Possible values for StackedViaTemplate come from the first data object's via templates
        /// only. The result is null when there is no data object or the first one is not a
        /// BasePcbRoutingInteractiveProcessDataObject. Every other property falls through to the
        /// base implementation.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            if (prop.Name == nameof(StackedViaTemplate))
            {
                return (DataObjectsInternal?.FirstOrDefault() as BasePcbRoutingInteractiveProcessDataObject)?.GetViaTemplates();
            }
            return base.GetPropertyPossibleValues(prop);
        }

        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type>
        {
            typeof(PcbRoutingInteractiveProcessViaTypesBehavior), typeof(PcbRoutingInteractiveProcessViewModelBehavior),
            typeof(BasePcbRoutingInteractiveProcessBehavior), typeof(PcbRoutingInteractiveProcessPinSwappingBehavior),
            typeof(PcbRoutingInteractiveProcessFollowModeBehavior), typeof(PcbInteractiveProcessNetInfoBehavior)
        };

        private RelayCommand widthRuleCommand;
        /// <summary>
        /// Created on first access and cached in widthRuleCommand. Its can-execute delegate returns
        /// true, so the command is never disabled.
        /// </summary>
        public ICommand WidthRuleCommand => widthRuleCommand ??
                                            (widthRuleCommand = new RelayCommand(p => ShowWidthRuleDialog(), p => true, nameof(WidthRuleCommand), this));

        /// <summary>
        /// Only the first data object's rule is edited, even when several objects are selected. The
        /// call is skipped when there are none.
        /// </summary>
        private void ShowWidthRuleDialog()
        {
            DataObjects.FirstOrDefault()?.EditMaxMinWidthRule();
        }

        public bool ShowPinSwapperError => !IsProjectAvailableForPinSwap;

        /// <summary>
        /// Shows "N/A" when no rule exists. Otherwise it joins the converted min, preferred and max
        /// widths with hyphens, in that order.
        /// </summary>
        public string WidthRuleFormatedValue => !WidthRuleExists ? "N/A" : $"{lengthConverter.Convert(MinWidth, MeasurementSystem)}-{lengthConverter.Convert(PreferredWidth, MeasurementSystem)}-{lengthConverter.Convert(MaxWidth, MeasurementSystem)}";
        
        public IEnumerable<double> WidthItems => new double[]{MinWidth, PreferredWidth , MaxWidth};

        public override string DataObjectTypeDisplayName => (IsQuickRouting ? "Quick " : "") + "Interactive Routing";
        /// <summary>
        /// The current list values are snapshotted before any change, so the duplicate check below
        /// sees the list as it was before this edit. Matching is tried against min, then preferred,
        /// then max. For example, with min = preferred = 100 and a new value of 100, the mode
        /// becomes rwmMin.
        /// </summary>
        protected override void WidthValueChanged(SmartNumericValue<int> newValue)
        {
            var previousAvailWidthValues = AvailableWidthValues.Select(x => x.Value).ToArray();

            int val = newValue;
            if (val == MinWidth)
                RoutingWidthMode = RT_PCB.TRoutingWidthMode.rwmMin;
            else if (val == PreferredWidth)
                RoutingWidthMode = RT_PCB.TRoutingWidthMode.rwmPreferred;
            else if (val == MaxWidth)
                RoutingWidthMode = RT_PCB.TRoutingWidthMode.rwmMax;
            else
            {
                RoutingWidthMode = RT_PCB.TRoutingWidthMode.rwmUserDefined;
                // Only widths not already in the picker are recorded. This stops a predefined or
                // recent entry from being added twice.
                if (!previousAvailWidthValues.Contains(val))
                {
                    // For example, a full list [a,b,c,d,e] loses e and becomes [val,a,b,c,d].
                    // AvailableWidthValues is not trimmed here, so it keeps growing until the next
                    // reload.
                    if (RecentWidthValues.Count == MaxRecentValuesCount)
                        RecentWidthValues.RemoveAt(MaxRecentValuesCount - 1);
                    RecentWidthValues.Insert(0, val);
                    AvailableWidthValues.Add(new AvailableWidthValue(
                        lengthConverter.Convert(val, MeasurementSystem)?.ToString(), val));
                }
            }
        }

        /// <summary>
        /// A width equal to int.MaxValue is treated as absent and gets no entry. Predefined entries
        /// are flagged and labelled Min, Pref and Max, and the shared recent widths follow them
        /// newest first.
        /// </summary>
        private void FillAvailableWidthValues()
        {
            if (MinWidth != int.MaxValue)
                AvailableWidthValues.Add(new AvailableWidthValue(
                    lengthConverter.Convert(MinWidth, MeasurementSystem)?.ToString(), MinWidth)
                    {IsPredefined = true, Description = "Min"});
            if (PreferredWidth != int.MaxValue)
                AvailableWidthValues.Add(new AvailableWidthValue(
                    lengthConverter.Convert(PreferredWidth, MeasurementSystem)?.ToString(), PreferredWidth)
                    { IsPredefined = true, Description = "Pref" });
            if (MaxWidth != int.MaxValue)
                AvailableWidthValues.Add(new AvailableWidthValue(
                    lengthConverter.Convert(MaxWidth, MeasurementSystem)?.ToString(), MaxWidth)
                    { IsPredefined = true, Description = "Max" });

            foreach (var recentVal in RecentWidthValues)
                AvailableWidthValues.Add(new AvailableWidthValue(lengthConverter.Convert(recentVal, MeasurementSystem)?.ToString(), recentVal));
        }

        /// <summary>
        /// The collection is cleared and refilled before base.OnReload runs. The explicit
        /// notification afterwards makes bindings re-read the whole property, on top of the
        /// collection's own per-item change events.
        /// </summary>
        protected override void OnReload()
        {
            AvailableWidthValues.Clear();
            FillAvailableWidthValues();
            base.OnReload();
            OnPropertyChanged(nameof(AvailableWidthValues));
        }

        /// <summary>
        /// The passed wrapper is not forwarded as it is. A fresh template is looked up by
        /// TemplateId among the first data object's via templates, and that object is handed to the
        /// base. The releaser is disposed at the end of this method, after the base call returns.
        /// </summary>
        protected override void SetViaTemplate(PcbPadViaTemplateInterfaceWrapper newValue)
        {
            using var comObjectReleaser =
                new ComObjectReleaser(DataObjects.FirstOrDefault()?.GetViaTemplates().FirstOrDefault(x => x.TemplateId == newValue.TemplateId));

            base.SetViaTemplate((PcbPadViaTemplateInterfaceWrapper)comObjectReleaser.Object);
        }

        private ICommand navigateToNetInformationCommand;
        /// <summary>
        /// Takes a string key naming the navigation target. It can execute only when not in dialog
        /// mode, and it is created lazily and cached.
        /// </summary>
        [ViewGeneratorIgnore]
        public ICommand NavigateToNetInformationCommand => navigateToNetInformationCommand ??
                        (navigateToNetInformationCommand = new RelayCommand<string>(
                                                                                     NavigateToNetInformation,
                                                                                     p => !IsDialogMode));
        /// <summary>
        /// Null when there are no data objects or the first one is of another type. The navigation
        /// helpers then receive a null board.
        /// </summary>
        [ViewGeneratorIgnore]
        public PcbRoutingInteractiveProcessDataObject FirstSelectedObject => DataObjectsInternal?.FirstOrDefault() as PcbRoutingInteractiveProcessDataObject;
        /// <summary>
        /// The key matches one of the cases below. An unknown key navigates nowhere, but its timing
        /// is still recorded.
        /// </summary>
        private void NavigateToNetInformation(string param)
        {
            // The stopwatch covers the whole switch. The finally block makes sure StopRecordTime
            // runs even if a navigation helper throws.
            var stopwatch = StartRecordTime();
            try
            {
                switch (param)
                {
                    // This key is the literal "NetName" produced by nameof. The other keys are
                    // plain strings, so the view's command parameters must match each of them
                    // exactly.
                    case nameof(NetName):
                        PcbHelper.NavigateToNet(FirstSelectedObject?.CurrentBoard, NetClassName, NetName);
                        break;

                    case "NetClass":
                        PcbHelper.NavigateToNetClass(FirstSelectedObject?.CurrentBoard, NetClassName);
                        break;

                    case "NetDetail":
                        PcbHelper.NavigateToNetDetails(FirstSelectedObject?.CurrentBoard, NetClassName, NetName);
                        break;

                    case "DiffPair":
                        PcbHelper.NavigateToDiffPair(FirstSelectedObject?.CurrentBoard, "N/A", DiffPairName, false);
                        break;

                    case "DiffPairClass":
                        PcbHelper.NavigateToDiffPairClass(FirstSelectedObject?.CurrentBoard, DiffPairClassName);
                        break;
                }
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(NavigateToNetInformationCommand));
            }
        }

        private bool isNetClassesInfoExpanded;
        /// <summary>
        /// Expander state held only in this view model and never written to the data objects.
        /// Notification is raised on every set, even when the value does not change.
        /// </summary>
        public bool IsNetClassesInfoExpanded
        {
            get => isNetClassesInfoExpanded;
            set
            {
                isNetClassesInfoExpanded = value;
                OnPropertyChanged(nameof(IsNetClassesInfoExpanded));
            }
        }

        private bool isDiffPairInfoExpanded;
        public bool IsDiffPairInfoExpanded
        {
            get => isDiffPairInfoExpanded;
            set
            {
                isDiffPairInfoExpanded = value;
                OnPropertyChanged(nameof(IsDiffPairInfoExpanded));
            }
        }
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbRoutingInteractiveProcessDataObject);
        /// <summary>
        /// The getter casts each item lazily. Enumerating it throws InvalidCastException if any
        /// internal item is not a PcbRoutingInteractiveProcessDataObject. The setter ignores an
        /// assignment of the same reference.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbRoutingInteractiveProcessDataObject> DataObjects
        {
            get
            {
                var dataObjects = DataObjectsInternal?.Cast<PcbRoutingInteractiveProcessDataObject>();
                return dataObjects;
            }
            set
            {
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }
        /// <summary>
        /// None of these values is cached. Each read goes back to the data objects through the
        /// matching getter in the datamodel region.
        /// </summary>
        public string NetName => GetNetName();
        public string NetClassName => GetNetClassName();
        public string Impedance => GetImpedance();
        public string MaxCurrent => GetMaxCurrent();
        [ConverterType("PcbDelayValueConverter")]
        public double Delay => GetDelay();
        [ConverterType("LengthConverter")]
        public SmartNumericValue<long> NetLength => GetNetLength();
        public bool WidthRuleExists => GetWidthRuleExists();
        public int MinWidth => GetMinWidth();
        public int MaxWidth => GetMaxWidth();
        public int PreferredWidth => GetPreferredWidth();
        public bool IsProjectAvailableForPinSwap => GetIsProjectAvailableForPinSwap();
        public string PinSwapperError => GetPinSwapperError();
        /// <summary>
        /// While SetShowLengthGauge runs, supressShowLengthGauge blocks re-entrant sets, such as a
        /// binding writing back in response to the change notification. The finally block clears
        /// the flag even when the set throws.
        /// </summary>
        public bool ShowLengthGauge { get => GetShowLengthGauge(); set {if(!supressShowLengthGauge) {try{supressShowLengthGauge = true;SetShowLengthGauge(value);}finally{supressShowLengthGauge = false;}} } }
        private bool supressShowLengthGauge;
        /// <summary>
        /// The invariant culture keeps the decimal separator the same in the tracked feature name
        /// whatever the user's locale.
        /// </summary>
        private void OnMiterSizeChanged()
        {
            AnalyticsService?.TrackRawFeature("Routing.Interactive.MiterRatio", MiterSize.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".IPP");	
        }
        /// <summary>
        /// OnMiterSizeChanged runs only for a non-re-entrant set and only after the flag is
        /// cleared. It is skipped if SetMiterSize throws. It reads MiterSize back through the
        /// getter, so it reports the value held after the write.
        /// </summary>
        [ConverterType("RationValueConverter")]
        public SmartNumericValue<double> MiterSize { get => GetMiterSize(); set {if(!supressMiterSize) {try{supressMiterSize = true;SetMiterSize(value);}finally{supressMiterSize = false;}                OnMiterSizeChanged();} } }
        private bool supressMiterSize;
        [ConverterType("RationValueConverter")]
        public SmartNumericValue<double> MinimumArcSize { get => GetMinimumArcSize(); set {if(!supressMinimumArcSize) {try{supressMinimumArcSize = true;SetMinimumArcSize(value);}finally{supressMinimumArcSize = false;}} } }
        private bool supressMinimumArcSize;
        public RT_PCB.THuggingStyle HuggingStyle { get => GetHuggingStyle(); set {if(!supressHuggingStyle) {try{supressHuggingStyle = true;SetHuggingStyle(value);}finally{supressHuggingStyle = false;}} } }
        private bool supressHuggingStyle;
        private void OnPadEntryStabilityChanged()
        {
            AnalyticsService?.TrackRawFeature("Routing.Interactive.PadEntryStability", PadEntryStability.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".IPP");	
        }
        /// <summary>
        /// Same guard as MiterSize. The analytics call runs after the finally block, and only when
        /// SetPadEntryStability completes.
        /// </summary>
        public int PadEntryStability { get => GetPadEntryStability(); set {if(!supressPadEntryStability) {try{supressPadEntryStability = true;SetPadEntryStability(value);}finally{supressPadEntryStability = false;}                OnPadEntryStabilityChanged();} } }
        private bool supressPadEntryStability;
        public List<PcbRoutingRulesWrapper> AvailableRules => GetAvailableRules();

        #region datamodel
        #region getters
        /// <summary>
        /// Every getter in this region follows the same pattern. It returns a default when there
        /// are no data objects, and otherwise looks up the value under the property's own nameof.
        /// Unboxing casts such as (int) or (bool) throw if the returned value is null or of another
        /// type.
        /// </summary>
        private string GetNetName()
        {
            return DataObjectsInternal == null
                       ? null
                       : (string)GetDataObjectPropertyValue(nameof(NetName));
        }
                                
        private string GetNetClassName()
        {
            return DataObjectsInternal == null
                       ? null
                       : (string)GetDataObjectPropertyValue(nameof(NetClassName));
        }
                                
        private string GetImpedance()
        {
            return DataObjectsInternal == null
                       ? null
                       : (string)GetDataObjectPropertyValue(nameof(Impedance));
        }
                                
        private string GetMaxCurrent()
        {
            return DataObjectsInternal == null
                       ? null
                       : (string)GetDataObjectPropertyValue(nameof(MaxCurrent));
        }
                                
        private double GetDelay()
        {
            return DataObjectsInternal == null
                       ? 0
                       : (double)GetDataObjectPropertyValue(nameof(Delay));
        }
                                
        /// <summary>
        /// A boxed long can only be unboxed as long, so the value is unboxed first and then
        /// converted to SmartNumericValue&lt;long&gt;.
        /// </summary>
        private SmartNumericValue<long> GetNetLength()
        {
            return DataObjectsInternal == null
                       ? null
                       : (SmartNumericValue<long>)(long)GetDataObjectPropertyValue(nameof(NetLength));
        }
                                
        private bool GetWidthRuleExists()
        {
            return DataObjectsInternal == null
                       ? false
                       : (bool)GetDataObjectPropertyValue(nameof(WidthRuleExists));
        }
                                
        private int GetMinWidth()
        {
            return DataObjectsInternal == null
                       ? 0
                       : (int)GetDataObjectPropertyValue(nameof(MinWidth));
        }
                                
        private int GetMaxWidth()
        {
            return DataObjectsInternal == null
                       ? 0
                       : (int)GetDataObjectPropertyValue(nameof(MaxWidth));
        }
                                
        private int GetPreferredWidth()
        {
            return DataObjectsInternal == null
                       ? 0
                       : (int)GetDataObjectPropertyValue(nameof(PreferredWidth));
        }
                                
        private bool GetIsProjectAvailableForPinSwap()
        {
            return DataObjectsInternal == null
                       ? false
                       : (bool)GetDataObjectPropertyValue(nameof(IsProjectAvailableForPinSwap));
        }
                                
        private string GetPinSwapperError()
        {
            return DataObjectsInternal == null
                       ? null
                       : (string)GetDataObjectPropertyValue(nameof(PinSwapperError));
        }
                                
        private bool GetShowLengthGauge()
        {
            return DataObjectsInternal == null
                       ? false
                       : (bool)GetDataObjectPropertyValue(nameof(ShowLengthGauge));
        }
                                
        /// <summary>
        /// The value is unboxed as double first, for the same reason as NetLength, and then
        /// converted to SmartNumericValue&lt;double&gt;.
        /// </summary>
        private SmartNumericValue<double> GetMiterSize()
        {
            return DataObjectsInternal == null
                       ? null
                       : (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(MiterSize));
        }
                                
        private SmartNumericValue<double> GetMinimumArcSize()
        {
            return DataObjectsInternal == null
                       ? null
                       : (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(MinimumArcSize));
        }
                                
        /// <summary>
        /// With no data objects, this yields the enum's zero value.
        /// </summary>
        private RT_PCB.THuggingStyle GetHuggingStyle()
        {
            return DataObjectsInternal == null
                       ? default(RT_PCB.THuggingStyle)
                       : (RT_PCB.THuggingStyle)GetDataObjectPropertyValue(nameof(HuggingStyle));
        }
                                
        private int GetPadEntryStability()
        {
            return DataObjectsInternal == null
                       ? 0
                       : (int)GetDataObjectPropertyValue(nameof(PadEntryStability));
        }
                                
        private List<PcbRoutingRulesWrapper> GetAvailableRules()
        {
            return DataObjectsInternal == null
                       ? null
                       : (List<PcbRoutingRulesWrapper>)GetDataObjectPropertyValue(nameof(AvailableRules));
        }
                        #endregion

        #region setters
        /// <summary>
        /// The setters write to the data objects first and then notify. They are reached only
        /// through the guarded public setters above, so their notifications cannot re-enter them.
        /// </summary>
        private void SetShowLengthGauge(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ShowLengthGauge), newValue);
            OnPropertyChanged(nameof(ShowLengthGauge));
        }
        private void SetMiterSize(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(MiterSize), newValue);
            OnPropertyChanged(nameof(MiterSize));
        }
        private void SetMinimumArcSize(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(MinimumArcSize), newValue);
            OnPropertyChanged(nameof(MinimumArcSize));
        }
        private void SetHuggingStyle(RT_PCB.THuggingStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(HuggingStyle), newValue);
            OnPropertyChanged(nameof(HuggingStyle));
        }
        private void SetPadEntryStability(int newValue)
        {
            SetDataObjectPropertyValue(nameof(PadEntryStability), newValue);
            OnPropertyChanged(nameof(PadEntryStability));
        }
                        #endregion
        #endregion
    }
}
