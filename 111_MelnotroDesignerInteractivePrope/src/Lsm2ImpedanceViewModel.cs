/*
 * Presents the impedance settings of layer stack data objects to a property panel. Every bound
 * property reads from and writes to those objects through the base class's name-based
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue, keyed by a string equal to the
 * property name. Each setter passes through its own suppress flag, so a re-entrant call made
 * during a write is dropped. The width and gap setters first adjust CalcMode through
 * MoveCalculationMode and only then store the value. OnReload rebuilds the profile type list from
 * the first data object and posts at most one notification, whose action runs the impedance
 * calculator on that object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Data.Dimensional;
using Melnotro.Data.Dimensional.Wpf.EnumItemsSourceExtension;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Behaviors;
using Melnotro.ImpedanceCalculator;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.Integrations.Impedance;
using Melnotro.Designer.InteractiveProperties.Views;
using System.Linq.Expressions;
namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views
{
    /// <summary>
    /// Relies on BaseLayerStackViewModel for DataObjectsInternal and the name-based accessors used
    /// by every private Get/Set pair below. While DataObjectsInternal is null, each getter returns
    /// a fixed fallback instead of reading from it.
    /// </summary>
    public class Lsm2ImpedanceViewModel : BaseLayerStackViewModel
    {
        /// <summary>
        /// Runs once, before the type is first used, and fills availableProfileTypes with one entry
        /// per ImpedanceProfileType value, pairing the value with its display text. Dictionary.Add
        /// throws on a repeated key. The enum must therefore not give two names the same underlying
        /// value, because GetValues would then yield that value twice.
        /// </summary>
        static Lsm2ImpedanceViewModel()
        {
	        availableProfileTypes = new Dictionary<ImpedanceProfileType, EnumerationMember>();
            foreach (ImpedanceProfileType e in System.Enum.GetValues(typeof(ImpedanceProfileType)))
            {
                availableProfileTypes.Add(e, new EnumerationMember(e, GetTypeDescription(e)));
            }
        }

        /// <summary>
        /// Finds the enum field named by the value's ToString and returns the text of its
        /// DescriptionAttribute, or the plain member name when the field has none. For example, a
        /// member marked [Description("Single")] yields "Single". The value must be a defined
        /// member: for a value with no matching field, GetField returns null and the chained call
        /// throws. The static constructor only passes values taken from GetValues.
        /// </summary>
        private static string GetTypeDescription(object enumValue)
        {
            if (enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(
                    typeof(DescriptionAttribute), false).FirstOrDefault() is DescriptionAttribute attr)
            {
                return attr.Description;
            }
            return enumValue.ToString();
        }

        
        /// <summary>
        /// Backing store for NotificationMessages. Only OnReload clears and refills it, and it
        /// holds at most one message at a time.
        /// </summary>
        private readonly ObservableCollection<IPanelNotificationMessage> notificationMessages =
            new ObservableCollection<IPanelNotificationMessage>();
        /// <summary>
        /// Shared by all instances. It is filled by the static constructor and only read afterward.
        /// OnReload indexes it directly, so a profile type missing from it would throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ImpedanceProfileType, EnumerationMember> availableProfileTypes;
        /// <summary>
        /// OnReload rebuilds this from the first data object's ProfileTypes, reusing the shared
        /// EnumerationMember instances. The same profile type therefore maps to the same object
        /// across reloads and across view models.
        /// </summary>
        public ObservableCollection<EnumerationMember> ProfileTypes { get; } = new ObservableCollection<EnumerationMember>();

        /// <summary>
        /// Each call returns a new list naming the two behavior types attached to this view.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> { typeof(LsmCommonBehavior), typeof(LsmImpedanceBehavior) };
        }

        [ViewGeneratorIgnore]
        public override string Title => "Layer Stack Manager";

        [ViewGeneratorIgnore]
        public override bool NeedsDisplayObjectCount => false;

        /// <summary>
        /// A null validation result counts as error-free: null?.HasErrors yields null, and null ==
        /// true is false. For example, with no data objects both results are null, and
        /// base.HasErrors alone decides.
        /// </summary>
        public override bool HasErrors
            =>
                base.HasErrors ||
                ImpedanceProfileValidationResults?.HasErrors == true ||
                TraceImpedanceValidationResults?.HasErrors == true;

        /// <summary>
        /// OfType&lt;object&gt; turns each non-generic IEnumerable into IEnumerable&lt;object&gt;
        /// so that Concat can join them. The two-argument GetErrorsImpl overload is asked about the
        /// same property name for both validation results. The sequence is lazy, so the results are
        /// read only when the caller enumerates it.
        /// </summary>
        protected override IEnumerable GetErrorsImpl(string propertyName)
        {
            return base.GetErrorsImpl(propertyName).OfType<object>()
                .Concat(GetErrorsImpl(ImpedanceProfileValidationResults, propertyName).OfType<object>())
                .Concat(GetErrorsImpl(TraceImpedanceValidationResults, propertyName).OfType<object>());
        }

        /// <summary>
        /// Recomputed from ImpedanceType on every read. With no data objects, ImpedanceType falls
        /// back to TL_SINGLE, so IsSingle is true while IsDifferential and IsCoplanar are false.
        /// </summary>
        public bool IsSingle => ImpedanceType == ImpedanceProfileType.TL_SINGLE ||
                                ImpedanceType == ImpedanceProfileType.TL_SINGLE_COPLANAR;
        public bool IsDifferential => ImpedanceType == ImpedanceProfileType.TL_DIFF ||
                                      ImpedanceType == ImpedanceProfileType.TL_DIFF_COPLANAR;

        /// <summary>
        /// False whenever TLConfig is null, which includes the case of no data objects.
        /// </summary>
        public bool IsCoated => TLConfig?.IsCoated() == true;
        public bool IsCoplanar => ImpedanceType == ImpedanceProfileType.TL_SINGLE_COPLANAR ||
                                  ImpedanceType == ImpedanceProfileType.TL_DIFF_COPLANAR;

        /// <summary>
        /// True only while CalcMode is IndicatedWidth. The setter stores no flag; it moves CalcMode
        /// through MoveCalculationMode, so the lock is just a view of the calculation mode.
        /// </summary>
        public bool TraceWidthLocked
        {
            get => CalcMode == TLCalculationMode.IndicatedWidth;
            set => MoveCalculationMode(value, TLCalculationMode.IndicatedWidth);
        }

        /// <summary>
        /// Works like TraceWidthLocked but for IndicatedSpacing. On a single-ended line, setting it
        /// true still yields IndicatedWidth, because the non-differential branch of
        /// MoveCalculationMode looks only at switchOn.
        /// </summary>
        public bool TraceGapLocked
        {
            get => CalcMode == TLCalculationMode.IndicatedSpacing;
            set => MoveCalculationMode(value, TLCalculationMode.IndicatedSpacing);
        }
        
        /// <summary>
        /// Computes the next CalcMode from the current one and the toggle direction. Differential
        /// examples: from IndicatedBoth, switching on with IndicatedSpacing gives IndicatedSpacing,
        /// switching on with IndicatedWidth gives IndicatedWidth, and switching off changes
        /// nothing. From IndicatedWidth, on gives IndicatedSpacing and off gives IndicatedBoth.
        /// From IndicatedSpacing, on gives IndicatedWidth and off gives IndicatedBoth. Any other
        /// current mode falls through the switch unchanged.
        /// </summary>
        private void MoveCalculationMode(bool switchOn, TLCalculationMode mode)
        {
            if (IsDifferential)
            {
                // In the IndicatedWidth and IndicatedSpacing cases, the result depends only on
                // switchOn and the current mode, not on the mode argument.
                switch (CalcMode)
                {
                    case TLCalculationMode.IndicatedBoth:
                        if (switchOn)
                            CalcMode = mode == TLCalculationMode.IndicatedSpacing ? TLCalculationMode.IndicatedSpacing : TLCalculationMode.IndicatedWidth;
                        break;
                    case TLCalculationMode.IndicatedWidth:
                        CalcMode = switchOn ? TLCalculationMode.IndicatedSpacing : TLCalculationMode.IndicatedBoth;
                        break;
                    case TLCalculationMode.IndicatedSpacing:
                        CalcMode = switchOn ? TLCalculationMode.IndicatedWidth : TLCalculationMode.IndicatedBoth;
                        break;
                }
            }
            else
            {
                // Single-ended lines only toggle between IndicatedWidth and IndicatedBoth. For
                // example, TraceGapLocked = false here sets IndicatedBoth even if the width was
                // locked.
                CalcMode = switchOn ? TLCalculationMode.IndicatedWidth : TLCalculationMode.IndicatedBoth;
            }
        }

        /// <summary>
        /// Order matters here. ProfileTypes is refilled before base.OnReload runs, and the
        /// notification is chosen after it, so IsResultOutdated and IsCalculatorRunning are read
        /// once the base reload has finished.
        /// </summary>
        protected override void OnReload()
        {
            ProfileTypes.Clear();
            // Only the first data object's profile types are offered. With no data objects, or a
            // null list, ProfileTypes stays empty.
            var profileTypes = DataObjects.FirstOrDefault()?.ProfileTypes;
            foreach (var profile in profileTypes ?? Enumerable.Empty<ImpedanceProfileType>())
            {
                ProfileTypes.Add(availableProfileTypes[profile]);
            }

            base.OnReload();
            // At most one message is posted: an outdated result takes precedence over a running
            // calculator. When neither holds, the collection stays empty and HaveNotifications
            // becomes false.
            notificationMessages.Clear();
            if (IsResultOutdated)
            {
                // The Update action is bound to RunImpedanceCalculatorCommand, so choosing it
                // starts the calculator on the first data object.
                notificationMessages.Add(new PanelNotificationMessage(NotificationMessageType.Warning,
                    "Impedances not updated or have errors", "Update",
                    RunImpedanceCalculatorCommand));
            }
            else if (IsCalculatorRunning)
            {
                notificationMessages.Add(new PanelNotificationMessage(NotificationMessageType.Warning, "Calculating", null, null));
            }
            // The collection raises its own change events, but HaveNotifications is computed. Both
            // properties are therefore announced explicitly for bindings that read them.
            OnPropertyChanged(nameof(HaveNotifications));
            OnPropertyChanged(nameof(NotificationMessages));
        }

        private ICommand runImpedanceCalculatorCommand;

        /// <summary>
        /// Created on first read and then cached, so every binding gets the same command instance.
        /// Its can-execute predicate returns true for any parameter.
        /// </summary>
        public ICommand RunImpedanceCalculatorCommand =>
            runImpedanceCalculatorCommand ?? (runImpedanceCalculatorCommand = new RelayCommand(
                RunImpedanceCalculator,
                p => true, "RunImpedanceCalculatorCommand", this));

        /// <summary>
        /// Ignores the command parameter and acts only on the first data object. With no data
        /// objects it does nothing.
        /// </summary>
        private void RunImpedanceCalculator(object parameter)
        {
            var f = DataObjects.FirstOrDefault();
            if (f != null)
                DataObjects.FirstOrDefault()?.RunImpedanceCalculator();
        }

        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;

        /// <summary>
        /// Recomputed on each read from the current collection contents, so it is only as fresh as
        /// the last OnReload.
        /// </summary>
        public override bool HaveNotifications => NotificationMessages.Any();

        /// <summary>
        /// Returns the backing collection itself, typed as IEnumerable, so bindings can observe its
        /// change events.
        /// </summary>
        public override IEnumerable<IPanelNotificationMessage> NotificationMessages
        {
            get => notificationMessages;
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(LsmImpedanceDataObject);

        /// <summary>
        /// Exposes DataObjectsInternal as typed objects. Cast is lazy: an element of another type
        /// throws InvalidCastException only when the sequence is enumerated. Each read returns a
        /// new wrapper.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<LsmImpedanceDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<LsmImpedanceDataObject>();
            set
            {
                // Compares with DataObjectsInternal rather than with the getter's wrapper, so
                // assigning the same underlying sequence again raises no change.
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged();
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Layer Stack Manager";
        

        /// <summary>
        /// This setter shows the pattern shared by every editable property below. The suppress flag
        /// drops any re-entrant set that arrives while the write is in progress, for example from a
        /// change handler reacting to SetName. The finally block clears the flag even when the
        /// write throws, so a failed write does not block later edits.
        /// </summary>
        public string Name
        {
            get => GetName();
            set
            {
                if (supressName) return;
                try
                {
                    supressName = true;
                    SetName(value);
                }
                finally
                {
                    supressName = false;
                }
            }
        }

        /// <summary>
        /// Changing this also changes IsSingle, IsDifferential and IsCoplanar, which are computed
        /// from it. SetImpedanceType names only ImpedanceType in its change notification.
        /// </summary>
        public ImpedanceProfileType ImpedanceType
        {
            get => GetImpedanceType();
            set
            {
                if (supressImpedanceType) return;
                try
                {
                    supressImpedanceType = true;
                    SetImpedanceType(value);
                }
                finally
                {
                    supressImpedanceType = false;
                }
            }
        }

        public ElectricResistanceValue Impedance
        {
            get => GetImpedance();
            set
            {
                if (supressImpedance) return;
                try
                {
                    supressImpedance = true;
                    SetImpedance(value);
                }
                finally
                {
                    supressImpedance = false;
                }
            }
        }

        public RelativePercentValue Tolerance
        {
            get => GetTolerance();
            set
            {
                if (supressTolerance) return;
                try
                {
                    supressTolerance = true;
                    SetTolerance(value);
                }
                finally
                {
                    supressTolerance = false;
                }
            }
        }

        /// <summary>
        /// Read-only views like this one have no suppress flag, since nothing is written through
        /// them.
        /// </summary>
        public TLConfig TLConfig
        {
            get => GetTLConfig();
        }

        public bool IsTransmissionLineSelected
        {
            get => GetIsTransmissionLineSelected();
        }

        public bool IsImpedanceProfileSelected
        {
            get => GetIsImpedanceProfileSelected();
        }

        public bool CanEditImpedance
        {
            get => GetCanEditImpedance();
        }

        public bool CanEditWidth
        {
            get => GetCanEditWidth();
        }

        public bool CanEditGap
        {
            get => GetCanEditGap();
        }

        /// <summary>
        /// Null while there are no data objects, so bindings must tolerate a missing list.
        /// </summary>
        public CalculationModeItem[] AvailableCalculationModes
        {
            get => GetAvailableCalculationModes();
        }

        public RelativePercentValue? ImpedanceError
        {
            get => GetImpedanceError();
        }

        /// <summary>
        /// Holds the state behind TraceWidthLocked and TraceGapLocked. MoveCalculationMode and the
        /// width and gap change hooks write it through this setter, so a CalcMode write that
        /// arrives while CalcMode is already being set is dropped.
        /// </summary>
        public TLCalculationMode CalcMode
        {
            get => GetCalcMode();
            set
            {
                if (supressCalcMode) return;
                try
                {
                    supressCalcMode = true;
                    SetCalcMode(value);
                }
                finally
                {
                    supressCalcMode = false;
                }
            }
        }

        /// <summary>
        /// Runs before the new width is stored and releases the width lock when the value actually
        /// differs. Both branches land on IndicatedBoth: on a differential line with CalcMode
        /// IndicatedWidth, MoveCalculationMode(false, IndicatedWidth) maps IndicatedWidth to
        /// IndicatedBoth, and on a single-ended line the mode is set directly. Entering a width
        /// equal to the current one leaves the mode untouched.
        /// </summary>
        private void OnTraceWidthChanging(LengthValue? newValue)
        {
            try
            {
                // IsDataChanging is raised on the data objects for the span of the mode change and
                // lowered in the finally block, even if the mode change throws.
                IsDataChanging = true;
                // Uses the lifted nullable != operator: null against null counts as unchanged, and
                // null against a value counts as changed.
                if (newValue != TraceWidth)
                {
                    if (IsDifferential)
                    {
                        if (TraceWidthLocked)
                        {
                            MoveCalculationMode(false, TLCalculationMode.IndicatedWidth);
                        }
                    }
                    else
                    {
                        if (TraceWidthLocked)
                        {
                            CalcMode = TLCalculationMode.IndicatedBoth;
                        }
                    }
                }
            }
            finally
            {
                IsDataChanging = false;
            }
        }

        public LengthValue? TraceWidth
        {
            get => GetTraceWidth();
            set
            {
                if (supressTraceWidth) return;
                // The lock release comes after the early return but outside the try, so a
                // re-entrant set neither changes the mode nor writes.
                OnTraceWidthChanging(value);
                try
                {
                    supressTraceWidth = true;
                    SetTraceWidth(value);
                }
                finally
                {
                    supressTraceWidth = false;
                }
            }
        }
        /// <summary>
        /// Applies the same lock release as OnTraceWidthChanging but compares against TraceWidthW2.
        /// Editing either width therefore unlocks the width.
        /// </summary>
        private void OnTraceWidthW2Changing(LengthValue? newValue)
        {
            try
            {
                IsDataChanging = true;
                if (newValue != TraceWidthW2)
                {
                    if (IsDifferential)
                    {
                        if (TraceWidthLocked)
                        {
                            MoveCalculationMode(false, TLCalculationMode.IndicatedWidth);
                        }
                    }
                    else
                    {
                        if (TraceWidthLocked)
                        {
                            CalcMode = TLCalculationMode.IndicatedBoth;
                        }
                    }
                }
            }
            finally
            {
                IsDataChanging = false;
            }
        }

        public LengthValue? TraceWidthW2
        {
            get => GetTraceWidthW2();
            set
            {
                if (supressTraceWidthW2) return;
                OnTraceWidthW2Changing(value);
                try
                {
                    supressTraceWidthW2 = true;
                    SetTraceWidthW2(value);
                }
                finally
                {
                    supressTraceWidthW2 = false;
                }
            }
        }

        /// <summary>
        /// CoatedHeight1, CoatedHeight2 and ClearanceToPlane have no change hook, so editing them
        /// leaves CalcMode as it is.
        /// </summary>
        public LengthValue? CoatedHeight1
        {
            get => GetCoatedHeight1();
            set
            {
                if (supressCoatedHeight1) return;
                try
                {
                    supressCoatedHeight1 = true;
                    SetCoatedHeight1(value);
                }
                finally
                {
                    supressCoatedHeight1 = false;
                }
            }
        }

        public LengthValue? CoatedHeight2
        {
            get => GetCoatedHeight2();
            set
            {
                if (supressCoatedHeight2) return;
                try
                {
                    supressCoatedHeight2 = true;
                    SetCoatedHeight2(value);
                }
                finally
                {
                    supressCoatedHeight2 = false;
                }
            }
        }

        public LengthValue? ClearanceToPlane
        {
            get => GetClearanceToPlane();
            set
            {
                if (supressClearanceToPlane) return;
                try
                {
                    supressClearanceToPlane = true;
                    SetClearanceToPlane(value);
                }
                finally
                {
                    supressClearanceToPlane = false;
                }
            }
        }

        /// <summary>
        /// Only differential lines release a gap lock here. With CalcMode IndicatedSpacing,
        /// MoveCalculationMode(false, IndicatedSpacing) yields IndicatedBoth. On a single-ended
        /// line CalcMode is not touched by a gap edit.
        /// </summary>
        private void OnTraceGapChanging(LengthValue? newValue)
        {
            try
            {
                IsDataChanging = true;
                if (newValue != TraceGap)
                {
                    if (IsDifferential)
                    {
                        if (TraceGapLocked)
                        {
                            MoveCalculationMode(false, TLCalculationMode.IndicatedSpacing);
                        }
                    }
                }
            }
            finally
            {
                IsDataChanging = false;
            }
        }

        public LengthValue? TraceGap
        {
            get => GetTraceGap();
            set
            {
                if (supressTraceGap) return;
                OnTraceGapChanging(value);
                try
                {
                    supressTraceGap = true;
                    SetTraceGap(value);
                }
                finally
                {
                    supressTraceGap = false;
                }
            }
        }

        /// <summary>
        /// EtchFactor and InvertedEtchFactor have separate flags, so a write to one is never
        /// dropped because the other is being written.
        /// </summary>
        public DimensionlessValue? EtchFactor
        {
            get => GetEtchFactor();
            set
            {
                if (supressEtchFactor) return;
                try
                {
                    supressEtchFactor = true;
                    SetEtchFactor(value);
                }
                finally
                {
                    supressEtchFactor = false;
                }
            }
        }

        public DimensionlessValue? InvertedEtchFactor
        {
            get => GetInvertedEtchFactor();
            set
            {
                if (supressInvertedEtchFactor) return;
                try
                {
                    supressInvertedEtchFactor = true;
                    SetInvertedEtchFactor(value);
                }
                finally
                {
                    supressInvertedEtchFactor = false;
                }
            }
        }

        public PropagationDelayValue? PropagationDelay
        {
            get => GetPropagationDelay();
            set
            {
                if (supressPropagationDelay) return;
                try
                {
                    supressPropagationDelay = true;
                    SetPropagationDelay(value);
                }
                finally
                {
                    supressPropagationDelay = false;
                }
            }
        }

        public ElectricInductancePerUnitLengthValue? Inductance
        {
            get => GetInductance();
            set
            {
                if (supressInductance) return;
                try
                {
                    supressInductance = true;
                    SetInductance(value);
                }
                finally
                {
                    supressInductance = false;
                }
            }
        }

        public ElectricCapacitancePerUnitLengthValue? Capacitance
        {
            get => GetCapacitance();
            set
            {
                if (supressCapacitance) return;
                try
                {
                    supressCapacitance = true;
                    SetCapacitance(value);
                }
                finally
                {
                    supressCapacitance = false;
                }
            }
        }

        /// <summary>
        /// A read-only gate paired with UseSurfaceFinish. The setter below writes UseSurfaceFinish
        /// without reading this value.
        /// </summary>
        public bool CanUseSurfaceFinish
        {
            get => GetCanUseSurfaceFinish();
        }

        public bool UseSurfaceFinish
        {
            get => GetUseSurfaceFinish();
            set
            {
                if (supressUseSurfaceFinish) return;
                try
                {
                    supressUseSurfaceFinish = true;
                    SetUseSurfaceFinish(value);
                }
                finally
                {
                    supressUseSurfaceFinish = false;
                }
            }
        }

        public bool CanUseSolderMask
        {
            get => GetCanUseSolderMask();
        }

        public bool UseSolderMask
        {
            get => GetUseSolderMask();
            set
            {
                if (supressUseSolderMask) return;
                try
                {
                    supressUseSolderMask = true;
                    SetUseSolderMask(value);
                }
                finally
                {
                    supressUseSolderMask = false;
                }
            }
        }

        /// <summary>
        /// A read-only gate paired with TraceInverted. The setter below writes TraceInverted
        /// without reading this value.
        /// </summary>
        public bool CanEditTraceInverted
        {
            get => GetCanEditTraceInverted();
        }

        public bool TraceInverted
        {
            get => GetTraceInverted();
            set
            {
                if (supressTraceInverted) return;
                try
                {
                    supressTraceInverted = true;
                    SetTraceInverted(value);
                }
                finally
                {
                    supressTraceInverted = false;
                }
            }
        }

        public ElectricResistanceValue? TransmissionImpedance
        {
            get => GetTransmissionImpedance();
            set
            {
                if (supressTransmissionImpedance) return;
                try
                {
                    supressTransmissionImpedance = true;
                    SetTransmissionImpedance(value);
                }
                finally
                {
                    supressTransmissionImpedance = false;
                }
            }
        }

        public ElectricResistanceValue? TransmissionImpedanceCommon
        {
            get => GetTransmissionImpedanceCommon();
            set
            {
                if (supressTransmissionImpedanceCommon) return;
                try
                {
                    supressTransmissionImpedanceCommon = true;
                    SetTransmissionImpedanceCommon(value);
                }
                finally
                {
                    supressTransmissionImpedanceCommon = false;
                }
            }
        }

        /// <summary>
        /// HasErrors and GetErrorsImpl read this and ImpedanceProfileValidationResults. Both are
        /// null when there are no data objects.
        /// </summary>
        public IValidationResult TraceImpedanceValidationResults
        {
            get => GetTraceImpedanceValidationResults();
        }

        public IValidationResult ImpedanceProfileValidationResults
        {
            get => GetImpedanceProfileValidationResults();
        }

        public bool IsTransmissionLineEnabled
        {
            get => GetIsTransmissionLineEnabled();
        }

        /// <summary>
        /// OnReload reads this only when the result is not outdated, to decide whether to post the
        /// calculating message.
        /// </summary>
        public bool IsCalculatorRunning
        {
            get => GetIsCalculatorRunning();
        }

        public bool IsCalculatorTimeout
        {
            get => GetIsCalculatorTimeout();
        }

        /// <summary>
        /// OnReload checks this first, and when it is true it posts the Update message.
        /// </summary>
        public bool IsResultOutdated
        {
            get => GetIsResultOutdated();
        }

        /// <summary>
        /// The flag is stored on the data objects, not in this class. The three change hooks raise
        /// it and lower it around each lock release.
        /// </summary>
        public bool IsDataChanging
        {
            get => GetIsDataChanging();
            set
            {
                if (supressIsDataChanging) return;
                try
                {
                    supressIsDataChanging = true;
                    SetIsDataChanging(value);
                }
                finally
                {
                    supressIsDataChanging = false;
                }
            }
        }

        /// <summary>
        /// Each getter below returns a fixed fallback (null, false, default or TL_SINGLE) while
        /// DataObjectsInternal is null. Otherwise it reads the named property and casts the boxed
        /// result. The string must match the data object's property name.
        /// </summary>
        private String GetName()
        {
            if (DataObjectsInternal == null) return null;
            return (String)GetDataObjectPropertyValue("Name");
        }

        /// <summary>
        /// Each setter writes through to the data objects by property name and then raises the
        /// change for the view model property that called it, by that property's name.
        /// </summary>
        private void SetName(String newValue)
        {
            SetDataObjectPropertyValue("Name", newValue);
            OnPropertyChanged(nameof(Name));
        }

        private ImpedanceProfileType GetImpedanceType()
        {
            // The fallback is TL_SINGLE, so the derived flags describe a single-ended line before
            // any data objects arrive.
            if (DataObjectsInternal == null) return ImpedanceProfileType.TL_SINGLE;
            return (ImpedanceProfileType)GetDataObjectPropertyValue("ImpedanceType");
        }

        private void SetImpedanceType(ImpedanceProfileType newValue)
        {
            SetDataObjectPropertyValue("ImpedanceType", newValue);
            OnPropertyChanged(nameof(ImpedanceType));
        }

        private ElectricResistanceValue GetImpedance()
        {
            if (DataObjectsInternal == null) return default;
            return (ElectricResistanceValue)GetDataObjectPropertyValue("Impedance");
        }

        private void SetImpedance(ElectricResistanceValue newValue)
        {
            SetDataObjectPropertyValue("Impedance", newValue);
            OnPropertyChanged(nameof(Impedance));
        }

        private RelativePercentValue GetTolerance()
        {
            if (DataObjectsInternal == null) return default;
            return (RelativePercentValue)GetDataObjectPropertyValue("Tolerance");
        }

        private void SetTolerance(RelativePercentValue newValue)
        {
            SetDataObjectPropertyValue("Tolerance", newValue);
            OnPropertyChanged(nameof(Tolerance));
        }

        private TLConfig GetTLConfig()
        {
            if (DataObjectsInternal == null) return null;
            return (TLConfig)GetDataObjectPropertyValue("TLConfig");
        }

        private bool GetIsTransmissionLineSelected()
        {
            if (DataObjectsInternal == null) return false;
            // Unboxing to Boolean needs a boxed bool, and a null result would throw
            // NullReferenceException rather than become false. The other bool getters below share
            // this requirement.
            return (Boolean)GetDataObjectPropertyValue("IsTransmissionLineSelected");
        }

        private bool GetIsImpedanceProfileSelected()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("IsImpedanceProfileSelected");
        }

        private bool GetCanEditImpedance()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("CanEditImpedance");
        }

        private bool GetCanEditWidth()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("CanEditWidth");
        }

        private bool GetCanEditGap()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("CanEditGap");
        }

        private CalculationModeItem[] GetAvailableCalculationModes()
        {
            if (DataObjectsInternal == null) return null;
            return (CalculationModeItem[])GetDataObjectPropertyValue("AvailableCalculationModes");
        }

        private RelativePercentValue? GetImpedanceError()
        {
            if (DataObjectsInternal == null) return default;
            // With a nullable cast, a null result passes through as null instead of throwing.
            return (RelativePercentValue?)GetDataObjectPropertyValue("ImpedanceError");
        }

        private TLCalculationMode GetCalcMode()
        {
            // Falls back to the enum's zero value, which TraceWidthLocked and TraceGapLocked then
            // compare against.
            if (DataObjectsInternal == null) return default;
            return (TLCalculationMode)GetDataObjectPropertyValue("CalcMode");
        }

        private void SetCalcMode(TLCalculationMode newValue)
        {
            // The change notification names CalcMode only. Bindings on TraceWidthLocked and
            // TraceGapLocked are not named here.
            SetDataObjectPropertyValue("CalcMode", newValue);
            OnPropertyChanged(nameof(CalcMode));
        }

        private LengthValue? GetTraceWidth()
        {
            if (DataObjectsInternal == null) return default;
            return (LengthValue?)GetDataObjectPropertyValue("TraceWidth");
        }

        private void SetTraceWidth(LengthValue? newValue)
        {
            // By the time this runs, OnTraceWidthChanging has already adjusted CalcMode, so the
            // data objects see the mode change before the new width.
            SetDataObjectPropertyValue("TraceWidth", newValue);
            OnPropertyChanged(nameof(TraceWidth));
        }

        private LengthValue? GetTraceWidthW2()
        {
            if (DataObjectsInternal == null) return default;
            return (LengthValue?)GetDataObjectPropertyValue("TraceWidthW2");
        }

        private void SetTraceWidthW2(LengthValue? newValue)
        {
            SetDataObjectPropertyValue("TraceWidthW2", newValue);
            OnPropertyChanged(nameof(TraceWidthW2));
        }

        private LengthValue? GetCoatedHeight1()
        {
            if (DataObjectsInternal == null) return default;
            return (LengthValue?)GetDataObjectPropertyValue("CoatedHeight1");
        }

        private void SetCoatedHeight1(LengthValue? newValue)
        {
            SetDataObjectPropertyValue("CoatedHeight1", newValue);
            OnPropertyChanged(nameof(CoatedHeight1));
        }

        private LengthValue? GetCoatedHeight2()
        {
            if (DataObjectsInternal == null) return default;
            return (LengthValue?)GetDataObjectPropertyValue("CoatedHeight2");
        }

        private void SetCoatedHeight2(LengthValue? newValue)
        {
            SetDataObjectPropertyValue("CoatedHeight2", newValue);
            OnPropertyChanged(nameof(CoatedHeight2));
        }

        private LengthValue? GetClearanceToPlane()
        {
            if (DataObjectsInternal == null) return default;
            return (LengthValue?)GetDataObjectPropertyValue("ClearanceToPlane");
        }

        private void SetClearanceToPlane(LengthValue? newValue)
        {
            SetDataObjectPropertyValue("ClearanceToPlane", newValue);
            OnPropertyChanged(nameof(ClearanceToPlane));
        }

        private LengthValue? GetTraceGap()
        {
            if (DataObjectsInternal == null) return default;
            return (LengthValue?)GetDataObjectPropertyValue("TraceGap");
        }

        private void SetTraceGap(LengthValue? newValue)
        {
            SetDataObjectPropertyValue("TraceGap", newValue);
            OnPropertyChanged(nameof(TraceGap));
        }

        private DimensionlessValue? GetEtchFactor()
        {
            if (DataObjectsInternal == null) return default;
            return (DimensionlessValue?)GetDataObjectPropertyValue("EtchFactor");
        }

        private void SetEtchFactor(DimensionlessValue? newValue)
        {
            SetDataObjectPropertyValue("EtchFactor", newValue);
            OnPropertyChanged(nameof(EtchFactor));
        }

        private DimensionlessValue? GetInvertedEtchFactor()
        {
            if (DataObjectsInternal == null) return default;
            return (DimensionlessValue?)GetDataObjectPropertyValue("InvertedEtchFactor");
        }

        private void SetInvertedEtchFactor(DimensionlessValue? newValue)
        {
            SetDataObjectPropertyValue("InvertedEtchFactor", newValue);
            OnPropertyChanged(nameof(InvertedEtchFactor));
        }

        private PropagationDelayValue? GetPropagationDelay()
        {
            if (DataObjectsInternal == null) return default;
            return (PropagationDelayValue?)GetDataObjectPropertyValue("PropagationDelay");
        }

        private void SetPropagationDelay(PropagationDelayValue? newValue)
        {
            SetDataObjectPropertyValue("PropagationDelay", newValue);
            OnPropertyChanged(nameof(PropagationDelay));
        }

        private ElectricInductancePerUnitLengthValue? GetInductance()
        {
            if (DataObjectsInternal == null) return default;
            return (ElectricInductancePerUnitLengthValue?)GetDataObjectPropertyValue("Inductance");
        }

        private void SetInductance(ElectricInductancePerUnitLengthValue? newValue)
        {
            SetDataObjectPropertyValue("Inductance", newValue);
            OnPropertyChanged(nameof(Inductance));
        }

        private ElectricCapacitancePerUnitLengthValue? GetCapacitance()
        {
            if (DataObjectsInternal == null) return default;
            return (ElectricCapacitancePerUnitLengthValue?)GetDataObjectPropertyValue("Capacitance");
        }

        private void SetCapacitance(ElectricCapacitancePerUnitLengthValue? newValue)
        {
            SetDataObjectPropertyValue("Capacitance", newValue);
            OnPropertyChanged(nameof(Capacitance));
        }

        private bool GetCanUseSurfaceFinish()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("CanUseSurfaceFinish");
        }

        private bool GetUseSurfaceFinish()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("UseSurfaceFinish");
        }

        private void SetUseSurfaceFinish(bool newValue)
        {
            SetDataObjectPropertyValue("UseSurfaceFinish", newValue);
            OnPropertyChanged(nameof(UseSurfaceFinish));
        }

        private bool GetCanUseSolderMask()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("CanUseSolderMask");
        }

        private bool GetUseSolderMask()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("UseSolderMask");
        }

        private void SetUseSolderMask(bool newValue)
        {
            SetDataObjectPropertyValue("UseSolderMask", newValue);
            OnPropertyChanged(nameof(UseSolderMask));
        }

        private bool GetCanEditTraceInverted()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("CanEditTraceInverted");
        }

        private bool GetTraceInverted()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("TraceInverted");
        }

        private void SetTraceInverted(bool newValue)
        {
            SetDataObjectPropertyValue("TraceInverted", newValue);
            OnPropertyChanged(nameof(TraceInverted));
        }

        private ElectricResistanceValue? GetTransmissionImpedance()
        {
            if (DataObjectsInternal == null) return default;
            return (ElectricResistanceValue?)GetDataObjectPropertyValue("TransmissionImpedance");
        }

        private void SetTransmissionImpedance(ElectricResistanceValue? newValue)
        {
            SetDataObjectPropertyValue("TransmissionImpedance", newValue);
            OnPropertyChanged(nameof(TransmissionImpedance));
        }

        private ElectricResistanceValue? GetTransmissionImpedanceCommon()
        {
            if (DataObjectsInternal == null) return default;
            return (ElectricResistanceValue?)GetDataObjectPropertyValue("TransmissionImpedanceCommon");
        }

        private void SetTransmissionImpedanceCommon(ElectricResistanceValue? newValue)
        {
            SetDataObjectPropertyValue("TransmissionImpedanceCommon", newValue);
            OnPropertyChanged(nameof(TransmissionImpedanceCommon));
        }

        private IValidationResult GetTraceImpedanceValidationResults()
        {
            if (DataObjectsInternal == null) return null;
            return (IValidationResult)GetDataObjectPropertyValue("TraceImpedanceValidationResults");
        }

        private IValidationResult GetImpedanceProfileValidationResults()
        {
            if (DataObjectsInternal == null) return null;
            return (IValidationResult)GetDataObjectPropertyValue("ImpedanceProfileValidationResults");
        }

        private bool GetIsTransmissionLineEnabled()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("IsTransmissionLineEnabled");
        }

        private bool GetIsCalculatorRunning()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("IsCalculatorRunning");
        }

        private bool GetIsCalculatorTimeout()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("IsCalculatorTimeout");
        }

        private bool GetIsResultOutdated()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("IsResultOutdated");
        }

        private bool GetIsDataChanging()
        {
            if (DataObjectsInternal == null) return false;
            return (Boolean)GetDataObjectPropertyValue("IsDataChanging");
        }

        private void SetIsDataChanging(bool newValue)
        {
            // Called only from the try and finally blocks of the three change hooks, each time
            // through the IsDataChanging setter.
            SetDataObjectPropertyValue("IsDataChanging", newValue);
            OnPropertyChanged(nameof(IsDataChanging));
        }

        /// <summary>
        /// One re-entrancy flag per writable property, true only while that property's Set call is
        /// running. The flags are independent, so writing one property can still set another, as
        /// the width and gap hooks do with CalcMode and IsDataChanging.
        /// </summary>
        private bool supressName = false;
        private bool supressImpedanceType = false;
        private bool supressImpedance = false;
        private bool supressTolerance = false;
        private bool supressCalcMode = false;
        private bool supressTraceWidth = false;
        private bool supressTraceWidthW2 = false;
        private bool supressCoatedHeight1 = false;
        private bool supressCoatedHeight2 = false;
        private bool supressClearanceToPlane = false;
        private bool supressTraceGap = false;
        private bool supressEtchFactor = false;
        private bool supressInvertedEtchFactor = false;
        private bool supressPropagationDelay = false;
        private bool supressInductance = false;
        private bool supressCapacitance = false;
        private bool supressUseSurfaceFinish = false;
        private bool supressUseSolderMask = false;
        private bool supressTraceInverted = false;
        private bool supressTransmissionImpedance = false;
        private bool supressTransmissionImpedanceCommon = false;
        private bool supressIsDataChanging = false;
    }
}
