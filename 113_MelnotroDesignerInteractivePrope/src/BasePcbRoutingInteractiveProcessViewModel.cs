/*
 * Exposes the settings of an interactive PCB routing process to a property view, where most public
 * properties read from and write to the attached data objects by their own name through
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue and raise a change notification after
 * each write. Each editable property's setter raises its own supress flag around the write, so a
 * nested assignment to the same property during that write is ignored, and clears the flag in a
 * finally block. A separate path parses user-typed trace width text, compares it with the rule's
 * minimum and maximum width within a small unit tolerance, and drives a warning message and its
 * visibility flag. The via stack commands step the first data object to the next or previous stack
 * and then drop the cached wrapper collection so it is fetched again lazily. The Stacked
 * properties write one value to every wrapper in that collection inside a BeginUpdate/EndUpdate
 * pair.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Base Pcb Routing Interactive Process ViewModel class.
    /// </summary>
    public abstract class BasePcbRoutingInteractiveProcessViewModel : BasePcbViewModel
    {
        /// <summary>
        /// Converts between display text and internal length values; CheckRuleWidth, CheckBorders
        /// and GetRoundedWidthValue all use this one instance together with the current
        /// MeasurementSystem.
        /// </summary>
        private readonly LengthValueConverter lengthConverter;

        /// <summary>
        /// Runs the base constructor first and then creates the length converter that the width
        /// checks rely on.
        /// </summary>
        public BasePcbRoutingInteractiveProcessViewModel()
            : base()
        {
            lengthConverter = new LengthValueConverter();
        }

        /// <summary>
        /// Gets possible values for the corresponding property.
        /// </summary>
        /// <param name="prop">The property info.</param>
        /// <returns>The possible values for the corresponding property.</returns>
        public override IEnumerable<Object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            // Three properties take their choice lists from the data objects; every other name
            // falls through to the base class.
            switch (prop.Name)
            {
                case nameof(ViaTemplate):
                    // The 'as' cast yields null when there are no data objects or when the first
                    // one is of another type, and the null-conditional call then returns null
                    // instead of a list. Only the first data object is consulted, even when
                    // several are attached.
                    var dataObject = DataObjectsInternal?.FirstOrDefault() as BasePcbRoutingInteractiveProcessDataObject;
                    return dataObject?.GetViaTemplates();

                case nameof(RouteMode):
                    var dataObject2 = DataObjectsInternal?.FirstOrDefault() as BasePcbRoutingInteractiveProcessDataObject;
                    // Cast<object> turns the typed sequence of enabled modes into the
                    // IEnumerable<object> this method returns.
                    return dataObject2?.GetEnabledRoutingModes().Cast<object>();

                case nameof(Layer):
                    // Uses the typed DataObjects view and returns the first item's Layers, or null
                    // when no data object is attached.
                    return DataObjects?.FirstOrDefault()?.Layers;
            }

            return base.GetPropertyPossibleValues(prop);
        }

        /// <summary>
        /// Gets a collection of associated behavior types.
        /// </summary>
        /// <returns>A collection of associated behavior types.</returns>
        public override IEnumerable<System.Type> GetAssociatedBehaviorTypes()
        {
            // Builds a new list holding one behavior type on each call.
            return new List<System.Type>() { typeof(BasePcbRoutingInteractiveProcessBehavior) };
        }

        protected override Object GetEmptySelectionForExternalListProperty(string propertyName)
        {
            // Layer gets a placeholder wrapper labelled No Layer, so an unset layer still has an
            // entry to show. GetLayer returns this placeholder when the data objects report no
            // layer. Every other property gets null.
            if (propertyName == nameof(Layer))
                return new PcbLayerWrapper("No Layer");

            return null;
        }

        #region propertyBackingFields
        /// <summary>
        /// Raw text last assigned to EditWidth, kept exactly as entered and not normalized.
        /// </summary>
        string editWidth;
        string warningMessage;
        bool showWarningMessage;
        /// <summary>
        /// Each supress flag in this region guards the setter of the matching property and is true
        /// only while that setter's write is running.
        /// </summary>
        bool supressViaTemplate;
        ICommand nextRoutingViaStackCommand;
        ICommand prevRoutingViaStackCommand;
        /// <summary>
        /// Lazily filled cache of the wrapper collection the data objects return for
        /// CurrentViaStack. ResetCurrentViaStack sets it back to null to force a fresh fetch.
        /// </summary>
        ViewModelWrapperCollection<PcbViaRoutingDataInfoWrapper> currentViaStack;
        /// <summary>
        /// Via wrapper whose values the Stacked getters read.
        /// </summary>
        PcbViaRoutingDataInfoWrapper currentViaRoutingDataInfo;
        bool supressLayer;
        bool supressHoleSize;
        bool supressViaDiameter;
        bool supressWidth;
        bool supressPickupWidthFromExistingRoutes;
        bool supressRoutingWidthMode;
        bool supressRouteMode;
        bool supressPcbRoutingCornerStyle;
        bool supressRestrictTo9045;
        bool supressCornerRounding;
        bool supressGlossEffort;
        bool supressNeighborGlossEffort;
        bool supressAutoTerminateRouting;
        bool supressAutoRemoveLoops;
        bool supressAutoRemoveAntennas;
        bool supressAllowViaPushing;
        bool supressFollowMouseTrail;
        bool supressPinSwapping;
        bool supressAutoNecking;
        bool supressSubnetJumperLength;
        bool supressPreferredClearanceApply;
        bool supressPreferredClearanceAdjustVias;
        bool supressPreferredClearanceRatio;
        bool supressDisplayClearanceBounds;
        bool supressReduceClearanceDisplayArea;
        bool supressRemoveLoopsWithVias;
        #endregion

        #region handOverProperties

        /// <summary>
        /// Holds user-typed width text. Setting it stores the string and re-runs the rule check,
        /// but raises no change notification for EditWidth itself.
        /// </summary>
        public string EditWidth
        {
            get { return editWidth; }
            set
            {
                editWidth = value;
                // The check runs after the store, so the field keeps the text even when that text
                // cannot be converted.
                CheckRuleWidth(value);
            }
        }

        /// <summary>
        /// Converts the text with the current measurement system, then sets WarningMessage when the
        /// width lies outside the rule range and clears it otherwise. With no data object attached,
        /// the previous warning stays as it is.
        /// </summary>
        private void CheckRuleWidth(string inputWidth)
        {
            var dataObject = DataObjects?.FirstOrDefault();
            if (dataObject != null)
            {
                try
                {
                    // Any exception thrown by this conversion, by the cast or by the check below
                    // is swallowed by the empty catch, and WarningMessage then keeps its previous
                    // value.
                    var currentEditWidth = (SmartNumericValue<int>)lengthConverter.ConvertBack(inputWidth, MeasurementSystem);

                    if (CheckBorders(currentEditWidth, dataObject))
                    {
                        // Converting the parsed value back to text shows the width in the
                        // converter's own format rather than as the raw input.
                        WarningMessage = $"Trace Width ({lengthConverter.Convert(currentEditWidth, MeasurementSystem)}) is out of range for the current rule and will be clipped.";
                    }
                    else
                        WarningMessage = string.Empty;
                }
                catch { }
            }
        }

        /// <summary>
        /// Hook for derived classes, called from the Width setter before the new value is written.
        /// The base version does nothing.
        /// </summary>
        protected virtual void WidthValueChanged(SmartNumericValue<int> newValue)
        {
        }

        /// <summary>
        /// Returns true when the width is below the rounded rule minimum or above the rounded rule
        /// maximum by more than the tolerance. For example, with a minimum of 1000, a maximum of
        /// 5000 and a tolerance of 2 in internal units, 999 gives false because the gap of 1 is
        /// within tolerance, while 990 and 5003 both give true.
        /// </summary>
        private bool CheckBorders(SmartNumericValue<int> currentWidth, BasePcbRoutingInteractiveProcessDataObject dataObject)
        {
            // The tolerance is written as text in the unit of the current system, formatted with
            // the invariant culture so the decimal separator is a dot whatever the current culture
            // is. The same converter then turns it into internal units.
            var tolerance = MeasurementSystem == MeasurementSystem.Imperial
                ? $"{0.0005.ToString(CultureInfo.InvariantCulture)}mil"
                : $"{0.000005.ToString(CultureInfo.InvariantCulture)}mm";

            var toleranceInCoords = (SmartNumericValue<int>)lengthConverter.ConvertBack(tolerance, MeasurementSystem);

            // Both bounds go through the display format first, so they carry the same rounding as
            // a width typed from the text the user sees.
            var minWidth = GetRoundedWidthValue(dataObject.RuleMinWidth);
            var maxWidth = GetRoundedWidthValue(dataObject.RuleMaxWidth);

            // Each side needs both the strict comparison and a gap larger than the tolerance, so a
            // width exactly at a bound, or within the tolerance of it, is never flagged.
            return ((int)currentWidth < minWidth && Math.Abs((int)currentWidth - minWidth) > (int)toleranceInCoords)
                || ((int)currentWidth > maxWidth && Math.Abs((int)currentWidth - maxWidth) > (int)toleranceInCoords);
        }

        /// <summary>
        /// Formats an internal width as display text and parses it back, so the result is the value
        /// as the display rounds it. A value that is already exact in that format comes back
        /// unchanged.
        /// </summary>
        private int GetRoundedWidthValue(int width)
        {
            var valueSTR = lengthConverter.Convert(width, MeasurementSystem);
            return (int)(SmartNumericValue<int>)lengthConverter.ConvertBack(valueSTR, MeasurementSystem);
        }

        /// <summary>
        /// Warning text for an out-of-range width. Null and empty both mean no warning.
        /// </summary>
        public string WarningMessage
        {
            get { return warningMessage; }
            set
            {
                // Ordinal string comparison, so assigning the same message again raises no
                // notification and leaves the visibility flag alone.
                if (!string.Equals(warningMessage, value))
                {
                    warningMessage = value;
                    OnPropertyChanged(nameof(WarningMessage));
                    // Visibility follows the text: a non-empty message shows the warning, and an
                    // empty or null message hides it.
                    ShowWarningMessage = !string.IsNullOrEmpty(value);
                }
            }
        }

        /// <summary>
        /// Visibility flag for the warning. WarningMessage normally drives it, but it can also be
        /// set directly.
        /// </summary>
        public bool ShowWarningMessage
        {
            get { return showWarningMessage; }
            set
            {
                // Notifies only when the value actually changes.
                if (!Object.Equals(showWarningMessage, value))
                {
                    showWarningMessage = value;
                    OnPropertyChanged(nameof(ShowWarningMessage));
                }
            }
        }
        #endregion handOverProperties

        #region baseProperties

        #region Common

        /// <summary>
        /// Pad and via template of the data objects. The getter always reads through to the data
        /// objects, and the setter writes through SetViaTemplate unless a write of this property is
        /// already running.
        /// </summary>
        public PcbPadViaTemplateInterfaceWrapper ViaTemplate
        {
            get { return GetViaTemplate(); }
            set
            {
                // While SetViaTemplate runs, a nested assignment to ViaTemplate, such as one made
                // by a handler reacting to its notification, is dropped.
                if (!supressViaTemplate)
                {
                    try
                    {
                        supressViaTemplate = true;
                        SetViaTemplate(value);
                    }
                    finally
                    {
                        // The flag is cleared in finally so that an exception from SetViaTemplate
                        // cannot leave the property ignoring every later assignment.
                        supressViaTemplate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Inverse of FollowMode, computed on each read. Its value changes whenever FollowMode
        /// does, but this class raises no notification for it.
        /// </summary>
        public Boolean UnfollowMode { get { return !FollowMode; } }

        /// <summary>
        /// This flag and all the Boolean flags that follow it return UnfollowMode, so they are all
        /// true exactly when FollowMode is false.
        /// </summary>
        public Boolean LayerNum { get { return UnfollowMode; } }

        public Boolean ViaTransition { get { return UnfollowMode; } }

        public Boolean ViaStacked { get { return UnfollowMode; } }

        public Boolean RoutingImage { get { return UnfollowMode; } }

        public Boolean ViaHoleSize { get { return UnfollowMode; } }

        public Boolean PickupWidth { get { return UnfollowMode; } }

        public Boolean CornerStyle { get { return UnfollowMode; } }

        public Boolean RoutingGlossEffort { get { return UnfollowMode; } }

        public Boolean RoutingOptions { get { return UnfollowMode; } }

        public Boolean HelpToggleElbowSide { get { return UnfollowMode; } }

        public Boolean HelpAutocompleteSegmentsToTarget { get { return UnfollowMode; } }

        public Boolean HelpAddFanoutViaSuspend { get { return UnfollowMode; } }

        public Boolean HelpAddViaNoLayerChange { get { return UnfollowMode; } }

        public Boolean HelpSwapToOppositeRoutePoint { get { return UnfollowMode; } }

        public Boolean HelpEnabledSubnetSwapping { get { return UnfollowMode; } }

        public Boolean HelpSwapTargetSubnet { get { return UnfollowMode; } }

        public Boolean HelpCycleGlossingEffort { get { return UnfollowMode; } }

        public Boolean HelpLookAheadMode { get { return UnfollowMode; } }

        public Boolean HelpCycleBothTrackWidthGapSource { get { return UnfollowMode; } }

        /// <summary>
        /// Returns null when no data objects are attached; otherwise returns the value stored under
        /// the ViaTemplate name, cast to the wrapper type.
        /// </summary>
        private PcbPadViaTemplateInterfaceWrapper GetViaTemplate()
        {
            if (DataObjectsInternal == null)
                return null;

            return (PcbPadViaTemplateInterfaceWrapper)GetDataObjectPropertyValue(nameof(ViaTemplate));
        }

        /// <summary>
        /// Virtual, so derived view models can extend the write. The notification is raised after
        /// the value is stored, so listeners read the new value.
        /// </summary>
        protected virtual void SetViaTemplate(PcbPadViaTemplateInterfaceWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(ViaTemplate), newValue);
            OnPropertyChanged(nameof(ViaTemplate));
        }

        #endregion Common

        #region Stacked

        /// <summary>
        /// Created on first access and cached afterwards; whether it can execute is decided by
        /// CanChangeRoutingViaStack.
        /// </summary>
        public ICommand NextRoutingViaStackCommand => nextRoutingViaStackCommand ?? (nextRoutingViaStackCommand = new RelayCommand(NextRoutingViaStack, CanChangeRoutingViaStack, nameof(NextRoutingViaStackCommand), this));

        /// <summary>
        /// Both stack commands share this check, which reads CanChangeViaStack from the data
        /// objects each time it is evaluated.
        /// </summary>
        private bool CanChangeRoutingViaStack(object obj) => CanChangeViaStack;


        /// <summary>
        /// Advances only the first data object's via stack, then drops the cached wrapper
        /// collection so the next read of CurrentViaStack fetches the new stack.
        /// </summary>
        private void NextRoutingViaStack(object param)
        {
            // The timing is stopped in the finally block, so the duration is recorded even when
            // the step throws.
            var stopwatch = StartRecordTime();
            try
            {
                var dataObject = DataObjects?.FirstOrDefault();
                // The null-conditional call skips the step when no data object is attached, but
                // the cache is still reset after it.
                dataObject?.NextRoutingViaStack();

                ResetCurrentViaStack();
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(NextRoutingViaStackCommand));
            }
        }

        public ICommand PrevRoutingViaStackCommand => prevRoutingViaStackCommand ?? (prevRoutingViaStackCommand = new RelayCommand(PrevRoutingViaStack, CanChangeRoutingViaStack, nameof(PrevRoutingViaStackCommand), this));

        /// <summary>
        /// Works like NextRoutingViaStack but steps the first data object back one stack.
        /// </summary>
        private void PrevRoutingViaStack(object param)
        {
            var stopwatch = StartRecordTime();
            try
            {
                var dataObject = DataObjects?.FirstOrDefault();
                dataObject?.PrevRoutingViaStack();

                ResetCurrentViaStack();
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(PrevRoutingViaStackCommand));
            }
        }

        /// <summary>
        /// Clears the selected wrapper and the cached collection, announces both stack properties,
        /// and then tries to select the first wrapper of the new stack.
        /// </summary>
        private void ResetCurrentViaStack()
        {
            // Cleared first so the Stacked getters return 0 or null while the collection is being
            // replaced.
            CurrentViaRoutingDataInfo = null;
            currentViaStack = null;
            OnPropertyChanged(nameof(CurrentViaStack));
            OnPropertyChanged(nameof(IsViaStackAvailable));
            // Reads the field, not the property. It holds a collection only if something read
            // CurrentViaStack or IsViaStackAvailable again after the reset above, because those
            // getters refill the field lazily; otherwise the selection stays null.
            CurrentViaRoutingDataInfo = currentViaStack?.FirstOrDefault();

            ClearUpdatedProperties();
        }

        /// <summary>
        /// After the base reload, the via stack cache is reset so the stack view matches the
        /// reloaded data.
        /// </summary>
        protected override void OnReload()
        {
            base.OnReload();
            ResetCurrentViaStack();
        }

        [HiddenForMultiselection]
        public ViewModelWrapperCollection<PcbViaRoutingDataInfoWrapper> CurrentViaStack => currentViaStack ?? (currentViaStack = GetWrapperCollection<PcbViaRoutingDataInfoWrapper>(nameof(CurrentViaStack)));
        /// <summary>
        /// Comparing a nullable count with 0 gives false when the collection is null, so a missing
        /// stack and an empty stack both read as unavailable.
        /// </summary>
        public bool IsViaStackAvailable => CurrentViaStack?.Count > 0;

        /// <summary>
        /// Casts the data objects' value for the given property name to a wrapper collection. A
        /// null value passes through as null, and a value of any other type makes the cast throw.
        /// </summary>
        protected ViewModelWrapperCollection<T> GetWrapperCollection<T>(string propertyName) where T : INotifyObject
        {
            return (ViewModelWrapperCollection<T>)GetDataObjectPropertyValue(propertyName);
        }

        /// <summary>
        /// Via wrapper currently shown. Its setter raises notifications for all three Stacked
        /// properties on every assignment, even when the same wrapper is assigned again.
        /// </summary>
        public PcbViaRoutingDataInfoWrapper CurrentViaRoutingDataInfo
        {
            get { return currentViaRoutingDataInfo; }
            set
            {
                if (CurrentViaRoutingDataInfo != value)
                    currentViaRoutingDataInfo = value;

                // These three names are string literals, not nameof expressions, so renaming a
                // Stacked property without updating the matching literal stops its refresh here.
                OnPropertyChanged("StackedHoleSize");
                OnPropertyChanged("StackedViaSize");
                OnPropertyChanged("StackedViaTemplate");
                OnPropertyChanged(nameof(CurrentViaRoutingDataInfo));
                // Dependent properties are refreshed for this property and also for
                // IsViaStackAvailable.
                UpdateDependentProperties(nameof(CurrentViaRoutingDataInfo));

                UpdateDependentProperties(nameof(IsViaStackAvailable));
            }
        }

        /*
        * Implementation notes:
        * These properties are set for all wrappers in the CurrentViaStack.
        * This only deals with the wrapped stacked properties and
        * CurrentViaRoutingDataInfo is not updated, and neither are the via stack indexes.
        */

        [ConverterType("LengthConverter")]
        public SmartNumericValue<Int32> StackedHoleSize
        {
            // Returns 0 when no wrapper is selected.
            get { return CurrentViaRoutingDataInfo?.HoleSize ?? 0; }

            set
            {
                // CallerMemberName supplies StackedHoleSize here, so SetStackedProperties notifies
                // this property after the loop finishes.
                SetStackedProperties(() =>
                {
                    foreach (var item in CurrentViaStack)
                        item.HoleSize = value;
                });
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<Int32> StackedViaSize
        {
            // Returns 0 when no wrapper is selected.
            get { return CurrentViaRoutingDataInfo?.ViaSize ?? 0; }

            set
            {
                SetStackedProperties(() =>
                {
                    foreach (var item in CurrentViaStack)
                        item.ViaSize = value;
                });
            }
        }

        public PcbPadViaTemplateInterfaceWrapper StackedViaTemplate
        {
            // Returns null when no wrapper is selected.
            get { return CurrentViaRoutingDataInfo?.Template; }

            set
            {
                SetStackedProperties(() =>
                {
                    foreach (var item in CurrentViaStack)
                        item.Template = value;
                });
            }
        }

        /// <summary>
        /// Runs the write action between BeginUpdate and EndUpdate(true) and then notifies the
        /// calling property. propertyName defaults to the name of the calling member, so the
        /// StackedViaSize setter notifies StackedViaSize.
        /// </summary>
        private void SetStackedProperties(Action setterAction, [CallerMemberName] string propertyName = null)
        {
            // Reading CurrentViaStack may fetch the collection first. If it is still null, nothing
            // is written and no notification is raised.
            if (CurrentViaStack == null)
                return;

            BeginUpdate();

            try
            {
                setterAction?.Invoke();
            }
            finally
            {
                // EndUpdate runs in finally, so the update bracket is always closed even when a
                // wrapper setter throws; in that case the exception propagates and the
                // notifications below are skipped.
                EndUpdate(true);
            }

            // A caller that passes null explicitly gets no notification.
            if (propertyName != null)
            {
                OnPropertyChanged(propertyName);
                UpdateDependentProperties(propertyName);
            }
        }
        #endregion Stacked
        #endregion baseProperties

        #region provProperties

        /// <summary>
        /// Gets the Data Object Type.
        /// </summary>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(BasePcbRoutingInteractiveProcessDataObject);

        /// <summary>
        /// Gets the Data Objects.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<BasePcbRoutingInteractiveProcessDataObject> DataObjects
        {
            // Cast is applied lazily, so items are converted only as they are enumerated. The
            // result is null when no data objects are attached.
            get { return DataObjectsInternal?.Cast<BasePcbRoutingInteractiveProcessDataObject>(); }

            set
            {
                // Reference comparison, so assigning the same sequence instance again raises
                // nothing.
                if (DataObjectsInternal == value) { return; }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// Gets the display name of the Data Object Type.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Interactive Routing";

        /// <summary>
        /// Gets the name of the default focused property.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Width);


        /// <summary>
        /// Layer selection shown as a wrapper, with the same read-through and guard pattern as the
        /// other editable properties.
        /// </summary>
        public IBaseWrapper Layer
        {
            get { return GetLayer(); }
            set
            {
                if (!supressLayer)
                {
                    try
                    {
                        supressLayer = true;
                        SetLayer(value);
                    }
                    finally
                    {
                        supressLayer = false;
                    }
                }
            }
        }

        public Boolean UseViaTemplates => GetUseViaTemplates();

        /// <summary>
        /// Read from the data objects on every access; UnfollowMode and all the flags that mirror
        /// it derive from this value.
        /// </summary>
        public Boolean FollowMode => GetFollowMode();

        /// <summary>
        /// Uses the same read-through and guard pattern as ViaTemplate; the getter returns null
        /// when no data objects are attached.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<Int32> HoleSize
        {
            get { return GetHoleSize(); }
            set
            {
                if (!supressHoleSize)
                {
                    try
                    {
                        supressHoleSize = true;
                        SetHoleSize(value);
                    }
                    finally
                    {
                        supressHoleSize = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<Int32> ViaDiameter
        {
            get { return GetViaDiameter(); }
            set
            {
                if (!supressViaDiameter)
                {
                    try
                    {
                        supressViaDiameter = true;
                        SetViaDiameter(value);
                    }
                    finally
                    {
                        supressViaDiameter = false;
                    }
                }
            }
        }


        /// <summary>
        /// Forwards the incoming value to the virtual WidthValueChanged hook.
        /// </summary>
        private void OnWidthChanging(SmartNumericValue<int> newValue)
        {
            WidthValueChanged(newValue);
        }

        /// <summary>
        /// Trace width in internal units, also named as the default focused property of this view
        /// model.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<Int32> Width
        {
            get { return GetWidth(); }
            set
            {
                if (!supressWidth)
                {
                    // The hook runs before the guard flag is set and before the write, so it sees
                    // the incoming value while Width still returns the old one. A Width assignment
                    // made from inside the hook is therefore not blocked by the guard.
                    OnWidthChanging(value);
                    try
                    {
                        supressWidth = true;
                        SetWidth(value);
                    }
                    finally
                    {
                        supressWidth = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only rule values taken from the data objects; both return 0 when no data objects
        /// are attached.
        /// </summary>
        public Int32 ViaRuleDiameter => GetViaRuleDiameter();
        public Int32 ViaRuleHoleSize => GetViaRuleHoleSize();

        public Boolean PickupWidthFromExistingRoutes
        {
            get { return GetPickupWidthFromExistingRoutes(); }
            set
            {
                if (!supressPickupWidthFromExistingRoutes)
                {
                    try
                    {
                        supressPickupWidthFromExistingRoutes = true;
                        SetPickupWidthFromExistingRoutes(value);
                    }
                    finally
                    {
                        supressPickupWidthFromExistingRoutes = false;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same guarded pattern and returns the enum's default value when no data objects
        /// are attached.
        /// </summary>
        public RT_PCB.TRoutingWidthMode RoutingWidthMode
        {
            get { return GetRoutingWidthMode(); }
            set
            {
                if (!supressRoutingWidthMode)
                {
                    try
                    {
                        supressRoutingWidthMode = true;
                        SetRoutingWidthMode(value);
                    }
                    finally
                    {
                        supressRoutingWidthMode = false;
                    }
                }
            }
        }
        public Boolean ViaRuleExists => GetViaRuleExists();

        /// <summary>
        /// The choices offered for this property come from GetPropertyPossibleValues, which lists
        /// the first data object's enabled modes.
        /// </summary>
        public RT_PCB.TAdvancedRouteMode RouteMode
        {
            get { return GetRouteMode(); }
            set
            {
                if (!supressRouteMode)
                {
                    try
                    {
                        supressRouteMode = true;
                        SetRouteMode(value);
                    }
                    finally
                    {
                        supressRouteMode = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sends the corner style that is now stored, read back through the getter, to the
        /// analytics service when one is present. The feature value is the enum name followed by
        /// .IPP, for example rcs45Degree.IPP.
        /// </summary>
        private void OnPcbRoutingCornerStyleChanged()
        {
            AnalyticsService?.TrackRawFeature("Routing.Interactive.CornerStyle", PcbRoutingCornerStyle + ".IPP");
        }

        public PcbRoutingCornerStyle PcbRoutingCornerStyle
        {
            get { return GetPcbRoutingCornerStyle(); }
            set
            {
                if (!supressPcbRoutingCornerStyle)
                {
                    try
                    {
                        supressPcbRoutingCornerStyle = true;
                        SetPcbRoutingCornerStyle(value);
                    }
                    finally
                    {
                        supressPcbRoutingCornerStyle = false;
                    }

                    // Called after the flag is cleared and only when the write completed without
                    // throwing. It reports the value read back from the data objects, not the
                    // value that was assigned.
                    OnPcbRoutingCornerStyleChanged();
                }
            }
        }

        public Boolean RestrictTo9045
        {
            get { return GetRestrictTo9045(); }
            set
            {
                if (!supressRestrictTo9045)
                {
                    try
                    {
                        supressRestrictTo9045 = true;
                        SetRestrictTo9045(value);
                    }
                    finally
                    {
                        supressRestrictTo9045 = false;
                    }
                }
            }
        }
        public Boolean CornerRounding
        {
            get { return GetCornerRounding(); }
            set
            {
                if (!supressCornerRounding)
                {
                    try
                    {
                        supressCornerRounding = true;
                        SetCornerRounding(value);
                    }
                    finally
                    {
                        supressCornerRounding = false;
                    }
                }
            }
        }

        public RT_PCB.TGlossEffort GlossEffort
        {
            get { return GetGlossEffort(); }
            set
            {
                if (!supressGlossEffort)
                {
                    try
                    {
                        supressGlossEffort = true;
                        SetGlossEffort(value);
                    }
                    finally
                    {
                        supressGlossEffort = false;
                    }
                }
            }
        }

        public RT_PCB.TGlossEffort NeighborGlossEffort
        {
            get { return GetNeighborGlossEffort(); }
            set
            {
                if (!supressNeighborGlossEffort)
                {
                    try
                    {
                        supressNeighborGlossEffort = true;
                        SetNeighborGlossEffort(value);
                    }
                    finally
                    {
                        supressNeighborGlossEffort = false;
                    }
                }
            }
        }


        public Boolean AutoTerminateRouting
        {
            get { return GetAutoTerminateRouting(); }
            set
            {
                if (!supressAutoTerminateRouting)
                {
                    try
                    {
                        supressAutoTerminateRouting = true;
                        SetAutoTerminateRouting(value);
                    }
                    finally
                    {
                        supressAutoTerminateRouting = false;
                    }
                }
            }
        }

        public Boolean AutoRemoveLoops
        {
            get { return GetAutoRemoveLoops(); }
            set
            {
                if (!supressAutoRemoveLoops)
                {
                    try
                    {
                        supressAutoRemoveLoops = true;
                        SetAutoRemoveLoops(value);
                    }
                    finally
                    {
                        supressAutoRemoveLoops = false;
                    }
                }
            }
        }

        public Boolean AutoRemoveAntennas
        {
            get { return GetAutoRemoveAntennas(); }
            set
            {
                if (!supressAutoRemoveAntennas)
                {
                    try
                    {
                        supressAutoRemoveAntennas = true;
                        SetAutoRemoveAntennas(value);
                    }
                    finally
                    {
                        supressAutoRemoveAntennas = false;
                    }
                }
            }
        }


        public Boolean AllowViaPushing
        {
            get { return GetAllowViaPushing(); }
            set
            {
                if (!supressAllowViaPushing)
                {
                    try
                    {
                        supressAllowViaPushing = true;
                        SetAllowViaPushing(value);
                    }
                    finally
                    {
                        supressAllowViaPushing = false;
                    }
                }
            }
        }

        public Boolean FollowMouseTrail
        {
            get { return GetFollowMouseTrail(); }
            set
            {
                if (!supressFollowMouseTrail)
                {
                    try
                    {
                        supressFollowMouseTrail = true;
                        SetFollowMouseTrail(value);
                    }
                    finally
                    {
                        supressFollowMouseTrail = false;
                    }
                }
            }
        }
        public Boolean PinSwapping
        {
            get { return GetPinSwapping(); }
            set
            {
                if (!supressPinSwapping)
                {
                    try
                    {
                        supressPinSwapping = true;
                        SetPinSwapping(value);
                    }
                    finally
                    {
                        supressPinSwapping = false;
                    }
                }
            }
        }

        public Boolean AutoNecking
        {
            get { return GetAutoNecking(); }
            set
            {
                if (!supressAutoNecking)
                {
                    try
                    {
                        supressAutoNecking = true;
                        SetAutoNecking(value);
                    }
                    finally
                    {
                        supressAutoNecking = false;
                    }
                }
            }
        }

        /// <summary>
        /// Length setting stored by the data objects in internal units; it uses the same guard
        /// pattern and returns null when no data objects are attached.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<Int32> SubnetJumperLength
        {
            get { return GetSubnetJumperLength(); }
            set
            {
                if (!supressSubnetJumperLength)
                {
                    try
                    {
                        supressSubnetJumperLength = true;
                        SetSubnetJumperLength(value);
                    }
                    finally
                    {
                        supressSubnetJumperLength = false;
                    }
                }
            }
        }

        public Boolean PreferredClearanceApply
        {
            get { return GetPreferredClearanceApply(); }
            set
            {
                if (!supressPreferredClearanceApply)
                {
                    try
                    {
                        supressPreferredClearanceApply = true;
                        SetPreferredClearanceApply(value);
                    }
                    finally
                    {
                        supressPreferredClearanceApply = false;
                    }
                }
            }
        }

        public Boolean PreferredClearanceAdjustVias
        {
            get { return GetPreferredClearanceAdjustVias(); }
            set
            {
                if (!supressPreferredClearanceAdjustVias)
                {
                    try
                    {
                        supressPreferredClearanceAdjustVias = true;
                        SetPreferredClearanceAdjustVias(value);
                    }
                    finally
                    {
                        supressPreferredClearanceAdjustVias = false;
                    }
                }
            }
        }

        /// <summary>
        /// A ratio rather than a length, so a different converter name is attached to it; the
        /// getter returns null when no data objects are attached.
        /// </summary>
        [ConverterType("RationValueConverter")]
        public SmartNumericValue<Double> PreferredClearanceRatio
        {
            get { return GetPreferredClearanceRatio(); }
            set
            {
                if (!supressPreferredClearanceRatio)
                {
                    try
                    {
                        supressPreferredClearanceRatio = true;
                        SetPreferredClearanceRatio(value);
                    }
                    finally
                    {
                        supressPreferredClearanceRatio = false;
                    }
                }
            }
        }

        public Boolean DisplayClearanceBounds
        {
            get { return GetDisplayClearanceBounds(); }
            set
            {
                if (!supressDisplayClearanceBounds)
                {
                    try
                    {
                        supressDisplayClearanceBounds = true;
                        SetDisplayClearanceBounds(value);
                    }
                    finally
                    {
                        supressDisplayClearanceBounds = false;
                    }
                }
            }
        }
        public Boolean ReduceClearanceDisplayArea
        {
            get { return GetReduceClearanceDisplayArea(); }
            set
            {
                if (!supressReduceClearanceDisplayArea)
                {
                    try
                    {
                        supressReduceClearanceDisplayArea = true;
                        SetReduceClearanceDisplayArea(value);
                    }
                    finally
                    {
                        supressReduceClearanceDisplayArea = false;
                    }
                }
            }
        }

        public Boolean ViaRuleUseTemplates => GetViaRuleUseTemplates();
        public Int32 ViaRuleMinHoleSize => GetViaRuleMinHoleSize();
        public Int32 ViaRuleMaxHoleSize => GetViaRuleMaxHoleSize();
        public Int32 ViaRuleMinDiameter => GetViaRuleMinDiameter();
        public Int32 ViaRuleMaxDiameter => GetViaRuleMaxDiameter();
        public IEnumerable<String> ViaRuleTemplateNames => GetViaRuleTemplateNames();
        /// <summary>
        /// Read on each CanExecute check of the two via stack commands.
        /// </summary>
        public Boolean CanChangeViaStack => GetCanChangeViaStack();

        /// <summary>
        /// Uses an expression-bodied getter but the same guard pattern as the other setters.
        /// </summary>
        public bool RemoveLoopsWithVias
        {
            get => GetRemoveLoopsWithVias();
            set
            {
                if (!supressRemoveLoopsWithVias)
                {
                    try
                    {
                        supressRemoveLoopsWithVias = true;
                        SetRemoveLoopsWithVias(value);
                    }
                    finally
                    {
                        supressRemoveLoopsWithVias = false;
                    }
                }
            }
        }
        public Boolean IsQuickRouting => GetIsQuickRouting();
        #endregion provProperties

        #region Routing

        /// <summary>
        /// Returns the No Layer placeholder when the data objects report no layer; otherwise wraps
        /// the raw layer object for the view.
        /// </summary>
        private IBaseWrapper GetLayer()
        {
            var selection = GetDataObjectPropertyValue(nameof(Layer));
            if (selection == null)
                return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;

            var wrapped = WrapExternalObject(selection, BaseWrapperType.Swimlane);

            return wrapped;
        }

        private void SetLayer(IBaseWrapper newValue)
        {
            // Stores the wrapped raw object rather than the wrapper itself; a null wrapper stores
            // null.
            SetDataObjectPropertyValue(nameof(Layer), newValue?.WrappedObject);
            OnPropertyChanged(nameof(Layer));
        }



        /// <summary>
        /// Like the other private getters below, this returns a fixed fallback when no data objects
        /// are attached and otherwise unboxes the value stored under the property's own name.
        /// </summary>
        private System.Boolean GetUseViaTemplates()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(UseViaTemplates));
        }

        private System.Boolean GetFollowMode()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(FollowMode));
        }

        private SmartNumericValue<Int32> GetHoleSize()
        {
            if (DataObjectsInternal == null)
                return null;

            // The stored value is unboxed as Int32 and then converted to SmartNumericValue<Int32>
            // on return. The unboxing only works when the stored value is a boxed Int32.
            return (Int32)GetDataObjectPropertyValue(nameof(HoleSize));
        }

        private void SetHoleSize(SmartNumericValue<Int32> newValue)
        {
            // Each setter in this region writes through SetDataObjectPropertyValue first and
            // notifies afterwards, so listeners read the stored value.
            SetDataObjectPropertyValue(nameof(HoleSize), newValue);
            OnPropertyChanged(nameof(HoleSize));
        }

        private SmartNumericValue<Int32> GetViaDiameter()
        {
            if (DataObjectsInternal == null)
                return null;

            return (Int32)GetDataObjectPropertyValue(nameof(ViaDiameter));
        }

        private void SetViaDiameter(SmartNumericValue<Int32> newValue)
        {
            SetDataObjectPropertyValue(nameof(ViaDiameter), newValue);
            OnPropertyChanged(nameof(ViaDiameter));
        }

        private SmartNumericValue<Int32> GetWidth()
        {
            if (DataObjectsInternal == null)
                return null;

            return (Int32)GetDataObjectPropertyValue(nameof(Width));
        }

        private void SetWidth(SmartNumericValue<Int32> newValue)
        {
            SetDataObjectPropertyValue(nameof(Width), newValue);
            OnPropertyChanged(nameof(Width));
        }

        private System.Int32 GetViaRuleDiameter()
        {
            if (DataObjectsInternal == null)
                return 0;

            // The cast unboxes, so the data objects must store an Int32 under this name.
            return (System.Int32)GetDataObjectPropertyValue(nameof(ViaRuleDiameter));
        }

        private System.Int32 GetViaRuleHoleSize()
        {
            if (DataObjectsInternal == null)
                return 0;

            return (System.Int32)GetDataObjectPropertyValue(nameof(ViaRuleHoleSize));
        }

        private System.Boolean GetPickupWidthFromExistingRoutes()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(PickupWidthFromExistingRoutes));
        }

        private void SetPickupWidthFromExistingRoutes(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(PickupWidthFromExistingRoutes), newValue);
            OnPropertyChanged(nameof(PickupWidthFromExistingRoutes));
        }

        private RT_PCB.TRoutingWidthMode GetRoutingWidthMode()
        {
            // default(...) is the enum's zero value.
            if (DataObjectsInternal == null)
                return default(RT_PCB.TRoutingWidthMode);

            return (RT_PCB.TRoutingWidthMode)GetDataObjectPropertyValue(nameof(RoutingWidthMode));
        }

        private void SetRoutingWidthMode(RT_PCB.TRoutingWidthMode newValue)
        {
            SetDataObjectPropertyValue(nameof(RoutingWidthMode), newValue);
            OnPropertyChanged(nameof(RoutingWidthMode));
        }

        private System.Boolean GetViaRuleExists()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(ViaRuleExists));
        }

        private RT_PCB.TAdvancedRouteMode GetRouteMode()
        {
            if (DataObjectsInternal == null)
                return default(RT_PCB.TAdvancedRouteMode);

            return (RT_PCB.TAdvancedRouteMode)GetDataObjectPropertyValue(nameof(RouteMode));
        }

        private void SetRouteMode(RT_PCB.TAdvancedRouteMode newValue)
        {
            SetDataObjectPropertyValue(nameof(RouteMode), newValue);
            OnPropertyChanged(nameof(RouteMode));
        }

        private PcbRoutingCornerStyle GetPcbRoutingCornerStyle()
        {
            // Falls back to rcs45Degree, rather than the enum's default value, when no data
            // objects are attached.
            if (DataObjectsInternal == null)
                return PcbRoutingCornerStyle.rcs45Degree;

            return (PcbRoutingCornerStyle)GetDataObjectPropertyValue(nameof(PcbRoutingCornerStyle));
        }

        private void SetPcbRoutingCornerStyle(PcbRoutingCornerStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(PcbRoutingCornerStyle), newValue);
            OnPropertyChanged(nameof(PcbRoutingCornerStyle));
        }

        private System.Boolean GetRestrictTo9045()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(RestrictTo9045));
        }

        private void SetRestrictTo9045(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(RestrictTo9045), newValue);
            OnPropertyChanged(nameof(RestrictTo9045));
        }

        private System.Boolean GetCornerRounding()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(CornerRounding));
        }

        private void SetCornerRounding(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(CornerRounding), newValue);
            OnPropertyChanged(nameof(CornerRounding));
        }

        private RT_PCB.TGlossEffort GetGlossEffort()
        {
            if (DataObjectsInternal == null)
                return default(RT_PCB.TGlossEffort);

            return (RT_PCB.TGlossEffort)GetDataObjectPropertyValue(nameof(GlossEffort));
        }

        private void SetGlossEffort(RT_PCB.TGlossEffort newValue)
        {
            SetDataObjectPropertyValue(nameof(GlossEffort), newValue);
            OnPropertyChanged(nameof(GlossEffort));
        }

        private RT_PCB.TGlossEffort GetNeighborGlossEffort()
        {
            if (DataObjectsInternal == null)
                return default(RT_PCB.TGlossEffort);

            return (RT_PCB.TGlossEffort)GetDataObjectPropertyValue(nameof(NeighborGlossEffort));
        }

        private void SetNeighborGlossEffort(RT_PCB.TGlossEffort newValue)
        {
            SetDataObjectPropertyValue(nameof(NeighborGlossEffort), newValue);
            OnPropertyChanged(nameof(NeighborGlossEffort));
        }

        private System.Boolean GetAutoTerminateRouting()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(AutoTerminateRouting));
        }

        private void SetAutoTerminateRouting(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(AutoTerminateRouting), newValue);
            OnPropertyChanged(nameof(AutoTerminateRouting));
        }

        private System.Boolean GetAutoRemoveLoops()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(AutoRemoveLoops));
        }

        private void SetAutoRemoveLoops(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(AutoRemoveLoops), newValue);
            OnPropertyChanged(nameof(AutoRemoveLoops));
        }

        private System.Boolean GetAutoRemoveAntennas()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(AutoRemoveAntennas));
        }

        private void SetAutoRemoveAntennas(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(AutoRemoveAntennas), newValue);
            OnPropertyChanged(nameof(AutoRemoveAntennas));
        }

        private System.Boolean GetAllowViaPushing()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(AllowViaPushing));
        }

        private void SetAllowViaPushing(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(AllowViaPushing), newValue);
            OnPropertyChanged(nameof(AllowViaPushing));
        }

        private System.Boolean GetFollowMouseTrail()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(FollowMouseTrail));
        }

        private void SetFollowMouseTrail(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(FollowMouseTrail), newValue);
            OnPropertyChanged(nameof(FollowMouseTrail));
        }

        private System.Boolean GetPinSwapping()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(PinSwapping));
        }

        private void SetPinSwapping(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(PinSwapping), newValue);
            OnPropertyChanged(nameof(PinSwapping));
        }

        private System.Boolean GetAutoNecking()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(AutoNecking));
        }

        private void SetAutoNecking(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(AutoNecking), newValue);
            OnPropertyChanged(nameof(AutoNecking));
        }

        private SmartNumericValue<Int32> GetSubnetJumperLength()
        {
            if (DataObjectsInternal == null)
                return null;

            return (Int32)GetDataObjectPropertyValue(nameof(SubnetJumperLength));
        }

        private void SetSubnetJumperLength(SmartNumericValue<Int32> newValue)
        {
            SetDataObjectPropertyValue(nameof(SubnetJumperLength), newValue);
            OnPropertyChanged(nameof(SubnetJumperLength));
        }

        private System.Boolean GetPreferredClearanceApply()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(PreferredClearanceApply));
        }

        private void SetPreferredClearanceApply(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(PreferredClearanceApply), newValue);
            OnPropertyChanged(nameof(PreferredClearanceApply));
        }

        private System.Boolean GetPreferredClearanceAdjustVias()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(PreferredClearanceAdjustVias));
        }

        private void SetPreferredClearanceAdjustVias(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(PreferredClearanceAdjustVias), newValue);
            OnPropertyChanged(nameof(PreferredClearanceAdjustVias));
        }

        private SmartNumericValue<Double> GetPreferredClearanceRatio()
        {
            if (DataObjectsInternal == null)
                return null;

            // Unboxed as Double, matching the SmartNumericValue<Double> type of the property.
            return (Double)GetDataObjectPropertyValue(nameof(PreferredClearanceRatio));
        }

        private void SetPreferredClearanceRatio(SmartNumericValue<Double> newValue)
        {
            SetDataObjectPropertyValue(nameof(PreferredClearanceRatio), newValue);
            OnPropertyChanged(nameof(PreferredClearanceRatio));
        }

        private System.Boolean GetDisplayClearanceBounds()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(DisplayClearanceBounds));
        }

        private void SetDisplayClearanceBounds(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(DisplayClearanceBounds), newValue);
            OnPropertyChanged(nameof(DisplayClearanceBounds));
        }

        private System.Boolean GetReduceClearanceDisplayArea()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(ReduceClearanceDisplayArea));
        }

        private void SetReduceClearanceDisplayArea(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(ReduceClearanceDisplayArea), newValue);
            OnPropertyChanged(nameof(ReduceClearanceDisplayArea));
        }

        private System.Boolean GetViaRuleUseTemplates()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(ViaRuleUseTemplates));
        }

        private System.Int32 GetViaRuleMinHoleSize()
        {
            if (DataObjectsInternal == null)
                return 0;

            return (System.Int32)GetDataObjectPropertyValue(nameof(ViaRuleMinHoleSize));
        }

        private System.Int32 GetViaRuleMaxHoleSize()
        {
            if (DataObjectsInternal == null)
                return 0;

            return (System.Int32)GetDataObjectPropertyValue(nameof(ViaRuleMaxHoleSize));
        }

        private System.Int32 GetViaRuleMinDiameter()
        {
            if (DataObjectsInternal == null)
                return 0;

            return (System.Int32)GetDataObjectPropertyValue(nameof(ViaRuleMinDiameter));
        }

        private System.Int32 GetViaRuleMaxDiameter()
        {
            if (DataObjectsInternal == null)
                return 0;

            return (System.Int32)GetDataObjectPropertyValue(nameof(ViaRuleMaxDiameter));
        }

        /// <summary>
        /// Returns null rather than an empty sequence when no data objects are attached.
        /// </summary>
        private IEnumerable<String> GetViaRuleTemplateNames()
        {
            if (DataObjectsInternal == null)
                return null;

            return (IEnumerable<String>)GetDataObjectPropertyValue(nameof(ViaRuleTemplateNames));
        }

        /// <summary>
        /// Returns false when no data objects are attached, which keeps both via stack commands
        /// unable to execute.
        /// </summary>
        private System.Boolean GetCanChangeViaStack()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(CanChangeViaStack));
        }

        private System.Boolean GetRemoveLoopsWithVias()
        {
            if (DataObjectsInternal == null)
                return false;

            return (System.Boolean)GetDataObjectPropertyValue(nameof(RemoveLoopsWithVias));
        }

        private void SetRemoveLoopsWithVias(System.Boolean newValue)
        {
            SetDataObjectPropertyValue(nameof(RemoveLoopsWithVias), newValue);
            OnPropertyChanged(nameof(RemoveLoopsWithVias));
        }

        /// <summary>
        /// The fallback is false when no data objects are attached, as for the other flags.
        /// </summary>
        private bool GetIsQuickRouting()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue(nameof(IsQuickRouting));
        }
        #endregion Routing
    }
}
