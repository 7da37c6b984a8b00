/*
 * A view model for the properties shared by one or more selected stack objects. Nearly every bound
 * property reads and writes through the base class's GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue helpers, passing the property name as a string, and each write then
 * raises PropertyChanged. Each setter uses its own suppress flag, so an assignment made while that
 * same property is already being written is dropped. Edits can be batched with BeginAtomicUpdate
 * and EndAtomicUpdate, which nest through a counter and touch the data objects only at the
 * outermost call. The UnlinkFromTemplate command is enabled only while IsLinkedToLibrary is true,
 * and invoking it refreshes that flag so the command's enabled state follows.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Properties specific to pads and vias sit on top of the net-primitive view model. Several
    /// virtual hooks are left empty so that subclasses can supply the active size-and-shape
    /// wrapper, the layers property name and the tenting reaction.
    /// </summary>
    public class PcbStackObjectViewModel : PcbNetPrimitiveViewModel
    {
        public PcbStackObjectViewModel(INavigationPcbService navigationPcbService, ISettingsService settingsService)
            : base(navigationPcbService, settingsService)
        {
        }

        /// <summary>
        /// Maps each of the three pad modes offered here to the label shown for it.
        /// </summary>
        static Dictionary<TPadMode, string> GetAvailableModes()
        {
            return new Dictionary<TPadMode, string>
            {
                {TPadMode.ePadMode_Simple, "Simple"},
                {TPadMode.ePadMode_TopMidBot, "Top-Middle-Bottom"},
                {TPadMode.ePadMode_FullStack, "Full Stack"},
            };
        }

        /// <summary>
        /// Each instance builds its own dictionary, so changing one view model's copy does not
        /// affect another's.
        /// </summary>
        private readonly Dictionary<TPadMode, string> availableModes = GetAvailableModes();

        /// <summary>
        /// This is computed from Mode on every read. No PropertyChanged is raised for it in this
        /// class, and SetMode raises only "Mode".
        /// </summary>
        public bool IsSimpleMode { get { return Mode == TPadMode.ePadMode_Simple; } }

        /// <summary>
        /// Backing field, null until OnReload or OnDataObjectsChanged fills it from
        /// GetActiveSizeAndShape.
        /// </summary>
        private IBaseWrapper? activeSizeAndShape;

        [ViewGeneratorIgnore]
        public IBaseWrapper? ActiveSizeAndShape
        {
            get { return activeSizeAndShape; }
            set
            {
                // Equals compares by value and handles nulls. Assigning an equal wrapper again
                // therefore raises no notification and does not run the hook.
                if (Equals(activeSizeAndShape, value) == false)
                {
                    activeSizeAndShape = value;
                    OnPropertyChanged(nameof(ActiveSizeAndShape));
                    // The hook runs after PropertyChanged has been raised, so overrides see the
                    // new value already stored and published.
                    OnActiveSizeAndShapeChanged();
                }
            }
        }

        /// <summary>
        /// Empty here. Subclasses react to a new active size-and-shape by overriding it.
        /// </summary>
        protected virtual void OnActiveSizeAndShapeChanged()
        {
        }

        /// <summary>
        /// These two flags are plain in-memory values on the view model. Unlike the Top and Bottom
        /// test-point properties below, they are not read from or written to the data objects.
        /// </summary>
        public bool IsAssemblyTestPoint { get; set; }

        public bool IsFabricationTestPoint { get; set; }

        [ViewGeneratorIgnore]
        public Dictionary<TPadMode, string> AvailableModes => availableModes;

        private InteractiveProperties.Views.RelayCommand? unlinkFromTemplateCommand;

        /// <summary>
        /// The command is created on first access and cached. IsLinkedToLibrary is its can-execute
        /// test. With no data objects that test reads false, so the command stays disabled and
        /// UnlinkFromTemplate never walks a null DataObjects.
        /// </summary>
        public ICommand UnlinkFromTemplateCommand => unlinkFromTemplateCommand ??= new InteractiveProperties.Views.RelayCommand(UnlinkFromTemplate, () => IsLinkedToLibrary, nameof(UnlinkFromTemplateCommand), this, false);

        public override void ViewCommandInvoked(string commandName)
        {
            // The base handling runs first, and only then is the unlink-specific refresh done.
            base.ViewCommandInvoked(commandName);
            if (commandName == nameof(UnlinkFromTemplateCommand))
            {
                // Unlinking changes the library-link state in the data objects. Properties that
                // depend on IsLinkedToLibrary are refreshed so the view shows the unlinked state.
                UpdateDependentProperties(nameof(IsLinkedToLibrary));
                // Makes the view query CanExecute again. After a successful unlink
                // IsLinkedToLibrary is false, which disables the command.
                unlinkFromTemplateCommand?.RaiseCanExecuteChanged();
            }
        }

        protected virtual void OnIsTentingChangedCallback(Boolean isTop)
        {
        }

        public override void SuspendCommands()
        {
            // The null-conditional is needed because the command exists only once
            // UnlinkFromTemplateCommand has been read.
            unlinkFromTemplateCommand?.Suspend();
            base.SuspendCommands();
        }

        public override void ResumeCommands()
        {
            unlinkFromTemplateCommand?.Resume();
            // Changes made while the command was suspended were not announced. Raising
            // CanExecuteChanged after Resume lets the view pick up the current link state.
            unlinkFromTemplateCommand?.RaiseCanExecuteChanged();
            base.ResumeCommands();
        }

        public override IEnumerable<object>? GetPropertyPossibleValues(PropertyInfo prop)
        {
            var name = prop.Name;
            switch (name)
            {
                // Both mask-expansion-mode properties offer the same choice list,
                // MaskExpansionModePossibleValues from the base class. Every other property falls
                // through to the base lookup.
                case nameof(PasteMaskExpansionMode):
                case nameof(SolderMaskExpansionMode):
                    return MaskExpansionModePossibleValues;
                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        /// <summary>
        /// Unlinks every selected data object inside a single BeginUpdate/EndUpdate bracket and
        /// records how long the whole batch took.
        /// </summary>
        void UnlinkFromTemplate()
        {
            // The stopwatch starts before BeginUpdate, so the recorded time also covers the update
            // bracket itself.
            var recordStopwatch = StartRecordTime();
            BeginUpdate();
            try
            {
                // The null-forgiving operator relies on the command's can-execute test. That test
                // only passes while data objects are present, because IsLinkedToLibrary reads
                // false when DataObjectsInternal is null.
                foreach (var dataObject in DataObjects!)
                {
                    dataObject.UnlinkFromTemplate();
                }
            }
            finally
            {
                // EndUpdate and the timing record sit in finally, so an exception from one
                // object's unlink still closes the bracket, and the elapsed time is logged under
                // the command's name.
                EndUpdate();
                StopRecordTime(recordStopwatch, nameof(UnlinkFromTemplateCommand));
            }
        }

        public override void ImmediateCleanupExternalObjects()
        {
            base.ImmediateCleanupExternalObjects();

            // PadViaTemplate is read through its getter, which returns null when there are no data
            // objects. In that case nothing is disposed.
            PadViaTemplate?.Dispose();
        }

        protected override void OnReload()
        {
            // The active size-and-shape and the layers-defined marker are set up only on the first
            // reload. Later reloads keep the existing wrapper until OnDataObjectsChanged replaces
            // it.
            if (ActiveSizeAndShape == null)
            {
                ActiveSizeAndShape = GetActiveSizeAndShape();
                var layersPropertyName = GetLayersPropertyName();
                if (!String.IsNullOrEmpty(layersPropertyName))
                {
                    // Marks the layers property as having a defined value, by the name the
                    // subclass supplies. When the name is null or empty, nothing is marked.
                    SetValueDefined(layersPropertyName);
                }
            }
            // The base reload runs after the active size-and-shape is in place, so anything it
            // triggers can already see that wrapper.
            base.OnReload();
        }

        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            // The wrapper is recomputed after the base has switched to the new data objects, so
            // GetActiveSizeAndShape works on the new selection. This happens even when
            // ActiveSizeAndShape was already set.
            ActiveSizeAndShape = GetActiveSizeAndShape();
        }

        /// <summary>
        /// Returns null here, which leaves ActiveSizeAndShape empty unless a subclass overrides
        /// this method.
        /// </summary>
        protected virtual IBaseWrapper? GetActiveSizeAndShape()
        {
            return null;
        }

        /// <summary>
        /// Null here, which makes OnReload skip SetValueDefined.
        /// </summary>
        protected virtual string? GetLayersPropertyName()
        {
            return null;
        }

        /// <summary>
        /// Nesting depth of BeginAtomicUpdate calls, decremented by EndAtomicUpdate. Zero means no
        /// atomic update is open.
        /// </summary>
        private int updateCount;

        public void BeginAtomicUpdate()
        {
            // The check is taken before the increment. Begin, Begin, End, End gives counts 1, 2,
            // 1, 0, and only the first Begin and the last End touch the data objects.
            var firstUpdate = updateCount == 0;
            updateCount++;

            // The counter has already moved, even when there is nothing to suspend. The matching
            // EndAtomicUpdate must still be called to bring it back to zero.
            if (DataObjectsInternal == null)
            {
                return;
            }

            var firstDataObject = DataObjectsInternal.FirstOrDefault();

            if (firstDataObject == null)
            {
                return;
            }

            // Only the outermost call opens the group and suspends the objects. Nested calls only
            // deepen the counter.
            if (!firstUpdate)
            {
                return;
            }

            // The first object opens the group update before any individual object is suspended.
            // EndAtomicUpdate closes things in reverse: each object first, the group last.
            firstDataObject.BeginGroupUpdate();

            foreach (var dataObject in DataObjectsInternal)
            {
                // Stack objects are suspended with BeginSuspendModify instead of BeginUpdate. The
                // same type test in EndAtomicUpdate picks the matching end call, so each object is
                // resumed the way it was suspended.
                if (dataObject is PcbStackObjectDataObject stackObject)
                {
                    stackObject.BeginSuspendModify();
                    continue;
                }

                dataObject.BeginUpdate();
            }
        }

        public void EndAtomicUpdate(bool reload = true)
        {
            // The decrement happens before the null and empty checks, so an unmatched End still
            // unwinds the counter even with no data objects.
            updateCount--;

            if (DataObjectsInternal == null)
            {
                return;
            }

            var firstDataObject = DataObjectsInternal.FirstOrDefault();

            if (firstDataObject == null)
            {
                return;
            }

            // Objects are released only when the outermost End brings the count to zero. Any
            // earlier End returns without touching them.
            if (updateCount == 0)
            {
                // DataObjectsInternal is enumerated again here. The begin and end calls only pair
                // up if the collection holds the same objects as at the outermost Begin.
                foreach (var dataObject in DataObjectsInternal)
                {
                    if (dataObject is PcbStackObjectDataObject stackObject)
                    {
                        stackObject.EndSuspendModify();
                        continue;
                    }

                    dataObject.EndUpdate();
                }

                // The group is closed only after every object has been resumed, which mirrors the
                // order used in BeginAtomicUpdate.
                firstDataObject.EndGroupUpdate();

                // Passing false ends the batch without raising the end-update-completed
                // notification, so listeners that reload on it are not triggered.
                if (reload)
                {
                    OnEndUpdateCompleted(EventArgs.Empty);
                }
            }
        }

        #region Properties

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbStackObjectDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbStackObjectDataObject> DataObjects
        {
            // Cast is lazy. An element that is not a PcbStackObjectDataObject throws
            // InvalidCastException only when the sequence is enumerated. A null
            // DataObjectsInternal yields null despite the non-nullable type.
            get { return DataObjectsInternal?.Cast<PcbStackObjectDataObject>() !; }
            set
            {
                // Assigning the very same collection instance again is ignored and raises no
                // change notification.
                if (ReferenceEquals(DataObjectsInternal, value))
                {
                    return;
                }

                // The typed sequence is stored as the base collection, and the notification names
                // DataObjects.
                DataObjectsInternal = (IEnumerable<IDataObject>)value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override String DataObjectTypeDisplayName => "Generic Stack Object";

        private bool supressLocked;
        /// <summary>
        /// This wrapper pattern repeats for each writable property below. The getter delegates to a
        /// private Get method. The setter raises a flag while the private Set method runs, so a
        /// nested write to the same property made during that call is dropped rather than
        /// recursing.
        /// </summary>
        public bool Locked
        {
            get
            {
                return GetLocked();
            }
            set
            {
                if (!supressLocked)
                {
                    try
                    {
                        // The flag is set inside try and cleared in finally, so a throwing
                        // SetLocked cannot leave the property permanently deaf to later
                        // assignments.
                        supressLocked = true;
                        SetLocked(value);
                    }
                    finally
                    {
                        supressLocked = false;
                    }
                }
            }
        }

        private bool supressX;
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? X
        {
            get
            {
                return GetX();
            }
            set
            {
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        supressX = false;
                    }
                }
            }
        }

        private bool supressY;
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? Y
        {
            get
            {
                return GetY();
            }
            set
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }
        }

        private bool supressHolePositiveTolerance;
        [DisplayName("Positive Tolerance")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? HolePositiveTolerance
        {
            get
            {
                return GetHolePositiveTolerance();
            }
            set
            {
                if (!supressHolePositiveTolerance)
                {
                    try
                    {
                        supressHolePositiveTolerance = true;
                        SetHolePositiveTolerance(value);
                    }
                    finally
                    {
                        supressHolePositiveTolerance = false;
                    }
                }
            }
        }

        private bool supressHoleNegativeTolerance;
        [DisplayName("Negative Tolerance")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? HoleNegativeTolerance
        {
            get
            {
                return GetHoleNegativeTolerance();
            }
            set
            {
                if (!supressHoleNegativeTolerance)
                {
                    try
                    {
                        supressHoleNegativeTolerance = true;
                        SetHoleNegativeTolerance(value);
                    }
                    finally
                    {
                        supressHoleNegativeTolerance = false;
                    }
                }
            }
        }

        private bool supressPadViaTemplate;
        /// <summary>
        /// The wrapper is read from the data objects on every access.
        /// ImmediateCleanupExternalObjects disposes what this getter returns.
        /// </summary>
        public PcbPadViaTemplateInterfaceWrapper? PadViaTemplate
        {
            get
            {
                return GetPadViaTemplate();
            }
            set
            {
                if (!supressPadViaTemplate)
                {
                    try
                    {
                        supressPadViaTemplate = true;
                        SetPadViaTemplate(value);
                    }
                    finally
                    {
                        supressPadViaTemplate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only. It has no Set method and no suppress flag.
        /// </summary>
        public String? PadViaLibraryName
        {
            get
            {
                return GetPadViaLibraryName();
            }
        }

        /// <summary>
        /// This value also decides whether UnlinkFromTemplateCommand can execute.
        /// ViewCommandInvoked refreshes it after an unlink.
        /// </summary>
        public bool IsLinkedToLibrary
        {
            get
            {
                return GetIsLinkedToLibrary();
            }
        }

        private bool supressMode;
        /// <summary>
        /// The choices offered for this property are the three entries in AvailableModes.
        /// IsSimpleMode is derived from this value.
        /// </summary>
        public TPadMode Mode
        {
            get
            {
                return GetMode();
            }
            set
            {
                if (!supressMode)
                {
                    try
                    {
                        supressMode = true;
                        SetMode(value);
                    }
                    finally
                    {
                        supressMode = false;
                    }
                }
            }
        }

        private bool supressIsFabricationTestPointTop;
        public bool IsFabricationTestPointTop
        {
            get
            {
                return GetIsFabricationTestPointTop();
            }
            set
            {
                if (!supressIsFabricationTestPointTop)
                {
                    try
                    {
                        supressIsFabricationTestPointTop = true;
                        SetIsFabricationTestPointTop(value);
                    }
                    finally
                    {
                        supressIsFabricationTestPointTop = false;
                    }
                }
            }
        }

        private bool supressIsFabricationTestPointBottom;
        public bool IsFabricationTestPointBottom
        {
            get
            {
                return GetIsFabricationTestPointBottom();
            }
            set
            {
                if (!supressIsFabricationTestPointBottom)
                {
                    try
                    {
                        supressIsFabricationTestPointBottom = true;
                        SetIsFabricationTestPointBottom(value);
                    }
                    finally
                    {
                        supressIsFabricationTestPointBottom = false;
                    }
                }
            }
        }

        private bool supressIsAssemblyTestPointTop;
        public bool IsAssemblyTestPointTop
        {
            get
            {
                return GetIsAssemblyTestPointTop();
            }
            set
            {
                if (!supressIsAssemblyTestPointTop)
                {
                    try
                    {
                        supressIsAssemblyTestPointTop = true;
                        SetIsAssemblyTestPointTop(value);
                    }
                    finally
                    {
                        supressIsAssemblyTestPointTop = false;
                    }
                }
            }
        }

        private bool supressIsAssemblyTestPointBottom;
        public bool IsAssemblyTestPointBottom
        {
            get
            {
                return GetIsAssemblyTestPointBottom();
            }
            set
            {
                if (!supressIsAssemblyTestPointBottom)
                {
                    try
                    {
                        supressIsAssemblyTestPointBottom = true;
                        SetIsAssemblyTestPointBottom(value);
                    }
                    finally
                    {
                        supressIsAssemblyTestPointBottom = false;
                    }
                }
            }
        }

        private bool supressSolderMaskExpansionMode;
        public TMaskExpansionMode SolderMaskExpansionMode
        {
            get
            {
                return GetSolderMaskExpansionMode();
            }
            set
            {
                if (!supressSolderMaskExpansionMode)
                {
                    try
                    {
                        supressSolderMaskExpansionMode = true;
                        SetSolderMaskExpansionMode(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansionMode = false;
                    }
                }
            }
        }

        private bool supressSolderMaskExpansionTop;
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? SolderMaskExpansionTop
        {
            get
            {
                return GetSolderMaskExpansionTop();
            }
            set
            {
                if (!supressSolderMaskExpansionTop)
                {
                    try
                    {
                        supressSolderMaskExpansionTop = true;
                        SetSolderMaskExpansionTop(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansionTop = false;
                    }
                }
            }
        }

        private bool supressSolderMaskExpansionBottom;
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? SolderMaskExpansionBottom
        {
            get
            {
                return GetSolderMaskExpansionBottom();
            }
            set
            {
                if (!supressSolderMaskExpansionBottom)
                {
                    try
                    {
                        supressSolderMaskExpansionBottom = true;
                        SetSolderMaskExpansionBottom(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansionBottom = false;
                    }
                }
            }
        }

        private bool supressSolderMaskExpansionFromHoleEdge;
        public bool SolderMaskExpansionFromHoleEdge
        {
            get
            {
                return GetSolderMaskExpansionFromHoleEdge();
            }
            set
            {
                if (!supressSolderMaskExpansionFromHoleEdge)
                {
                    try
                    {
                        supressSolderMaskExpansionFromHoleEdge = true;
                        SetSolderMaskExpansionFromHoleEdge(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansionFromHoleEdge = false;
                    }
                }
            }
        }

        /// <summary>
        /// Opens an update bracket before UseSameExpansions is written, so the change and whatever
        /// it causes on the other expansion values are handled as one update. The new value is not
        /// used.
        /// </summary>
        private void OnUseSameExpansionsChanging(Boolean newValue)
        {
            BeginUpdate();
        }

        private void OnUseSameExpansionsChanged()
        {
            EndUpdate();
        }

        private bool supressUseSameExpansions;
        /// <summary>
        /// Unlike the other setters, this one wraps the write between OnUseSameExpansionsChanging
        /// and OnUseSameExpansionsChanged, that is, between BeginUpdate and EndUpdate. A suppressed
        /// nested write calls neither, so the begin and end calls stay paired.
        /// </summary>
        public bool UseSameExpansions
        {
            get
            {
                return GetUseSameExpansions();
            }
            set
            {
                if (!supressUseSameExpansions)
                {
                    // BeginUpdate runs before the guarded write, and EndUpdate after the guard has
                    // been cleared.
                    OnUseSameExpansionsChanging(value);

                    try
                    {
                        supressUseSameExpansions = true;
                        SetUseSameExpansions(value);
                    }
                    finally
                    {
                        supressUseSameExpansions = false;
                    }

                    OnUseSameExpansionsChanged();
                }
            }
        }

        /// <summary>
        /// Bottom tenting passes false to the shared callback, and top tenting passes true.
        /// </summary>
        private void OnIsTentingBottomChanged()
        {
            OnIsTentingChangedCallback(false);
        }

        private bool supressIsTentingBottom;
        [DisplayName("Tented")]
        public bool IsTentingBottom
        {
            get
            {
                return GetIsTentingBottom();
            }
            set
            {
                if (!supressIsTentingBottom)
                {
                    try
                    {
                        supressIsTentingBottom = true;
                        SetIsTentingBottom(value);
                    }
                    finally
                    {
                        supressIsTentingBottom = false;
                    }

                    // The tenting callback fires after the flag is cleared and even when the value
                    // did not change, because no comparison is made before SetIsTentingBottom.
                    OnIsTentingBottomChanged();
                }
            }
        }

        private void OnIsTentingTopChanged()
        {
            OnIsTentingChangedCallback(true);
        }

        private bool supressIsTentingTop;
        [DisplayName("Tented")]
        public bool IsTentingTop
        {
            get
            {
                return GetIsTentingTop();
            }
            set
            {
                if (!supressIsTentingTop)
                {
                    try
                    {
                        supressIsTentingTop = true;
                        SetIsTentingTop(value);
                    }
                    finally
                    {
                        supressIsTentingTop = false;
                    }

                    // The same ordering as for IsTentingBottom applies, with isTop true.
                    OnIsTentingTopChanged();
                }
            }
        }

        #endregion

        #region Access

        /// <summary>
        /// Every Get method in this region returns the type's default when there are no data
        /// objects. Otherwise it fetches the value by name through the base helper and casts it to
        /// the property's type.
        /// </summary>
        private Boolean GetLocked()
        {
            if (DataObjectsInternal == null)
            {
                return default(Boolean);
            }
            // Unboxing to Boolean requires the helper to return a boxed bool. A null or a
            // different type throws here instead of yielding false.
            return (Boolean)GetDataObjectPropertyValue("Locked")!;
        }

        private void SetLocked(Boolean newValue)
        {
            // The value is written to the data objects first, and only then is PropertyChanged
            // raised, so the view rereads the value already stored.
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

        private SmartNumericValue<Int32>? GetX()
        {
            if (DataObjectsInternal == null)
            {
                return default(SmartNumericValue<Int32>);
            }
            // The value is first unboxed as a plain Int32 and then converted to
            // SmartNumericValue<Int32>. The helper must therefore return a boxed int for X, not a
            // SmartNumericValue, or the cast throws.
            return (SmartNumericValue<Int32>)(Int32)GetDataObjectPropertyValue("X")!;
        }

        private void SetX(SmartNumericValue<Int32>? newValue)
        {
            // The nullable SmartNumericValue is passed to the helper as it is, while the getter
            // expects a plain Int32 back. Converting between the two forms is left to
            // SetDataObjectPropertyValue.
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }

        private SmartNumericValue<Int32>? GetY()
        {
            if (DataObjectsInternal == null)
            {
                return default(SmartNumericValue<Int32>);
            }
            return (SmartNumericValue<Int32>)(Int32)GetDataObjectPropertyValue("Y")!;
        }

        private void SetY(SmartNumericValue<Int32>? newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }

        private SmartNumericValue<Int32>? GetHolePositiveTolerance()
        {
            if (DataObjectsInternal == null)
            {
                return default(SmartNumericValue<Int32>);
            }
            return (SmartNumericValue<Int32>)(Int32)GetDataObjectPropertyValue("HolePositiveTolerance")!;
        }

        private void SetHolePositiveTolerance(SmartNumericValue<Int32>? newValue)
        {
            SetDataObjectPropertyValue("HolePositiveTolerance", newValue);
            OnPropertyChanged("HolePositiveTolerance");
        }

        private SmartNumericValue<Int32>? GetHoleNegativeTolerance()
        {
            if (DataObjectsInternal == null)
            {
                return default(SmartNumericValue<Int32>);
            }
            return (SmartNumericValue<Int32>)(Int32)GetDataObjectPropertyValue("HoleNegativeTolerance")!;
        }

        private void SetHoleNegativeTolerance(SmartNumericValue<Int32>? newValue)
        {
            SetDataObjectPropertyValue("HoleNegativeTolerance", newValue);
            OnPropertyChanged("HoleNegativeTolerance");
        }

        private PcbPadViaTemplateInterfaceWrapper? GetPadViaTemplate()
        {
            if (DataObjectsInternal == null)
            {
                return default(PcbPadViaTemplateInterfaceWrapper);
            }
            // A reference-type cast. A null from the helper passes through as a null wrapper,
            // whereas the value-type getters would throw on null.
            return (PcbPadViaTemplateInterfaceWrapper)GetDataObjectPropertyValue("PadViaTemplate")!;
        }

        private void SetPadViaTemplate(PcbPadViaTemplateInterfaceWrapper? newValue)
        {
            SetDataObjectPropertyValue("PadViaTemplate", newValue);
            OnPropertyChanged("PadViaTemplate");
        }

        private String? GetPadViaLibraryName()
        {
            if (DataObjectsInternal == null)
            {
                return default(String);
            }
            // A null from the helper passes through unchanged, so callers must handle a missing
            // library name.
            return (String)GetDataObjectPropertyValue("PadViaLibraryName")!;
        }

        private bool GetIsLinkedToLibrary()
        {
            if (DataObjectsInternal == null)
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue("IsLinkedToLibrary")!;
        }

        private TPadMode GetMode()
        {
            if (DataObjectsInternal == null)
            {
                return default(TPadMode);
            }
            // The value must come back as a boxed TPadMode or as a value of its underlying integer
            // type, or the unbox throws.
            return (TPadMode)GetDataObjectPropertyValue("Mode")!;
        }

        private void SetMode(TPadMode newValue)
        {
            SetDataObjectPropertyValue("Mode", newValue);
            OnPropertyChanged("Mode");
        }

        private Boolean GetIsFabricationTestPointTop()
        {
            if (DataObjectsInternal == null)
            {
                return default(Boolean);
            }
            return (Boolean)GetDataObjectPropertyValue("IsFabricationTestPointTop")!;
        }

        private void SetIsFabricationTestPointTop(Boolean newValue)
        {
            SetDataObjectPropertyValue("IsFabricationTestPointTop", newValue);
            OnPropertyChanged("IsFabricationTestPointTop");
        }

        private Boolean GetIsFabricationTestPointBottom()
        {
            if (DataObjectsInternal == null)
            {
                return default(Boolean);
            }
            return (Boolean)GetDataObjectPropertyValue("IsFabricationTestPointBottom")!;
        }

        private void SetIsFabricationTestPointBottom(Boolean newValue)
        {
            SetDataObjectPropertyValue("IsFabricationTestPointBottom", newValue);
            OnPropertyChanged("IsFabricationTestPointBottom");
        }

        private Boolean GetIsAssemblyTestPointTop()
        {
            if (DataObjectsInternal == null)
            {
                return default(Boolean);
            }
            return (Boolean)GetDataObjectPropertyValue("IsAssemblyTestPointTop")!;
        }

        private void SetIsAssemblyTestPointTop(Boolean newValue)
        {
            SetDataObjectPropertyValue("IsAssemblyTestPointTop", newValue);
            OnPropertyChanged("IsAssemblyTestPointTop");
        }

        private Boolean GetIsAssemblyTestPointBottom()
        {
            if (DataObjectsInternal == null)
            {
                return default(Boolean);
            }
            return (Boolean)GetDataObjectPropertyValue("IsAssemblyTestPointBottom")!;
        }

        private void SetIsAssemblyTestPointBottom(Boolean newValue)
        {
            SetDataObjectPropertyValue("IsAssemblyTestPointBottom", newValue);
            OnPropertyChanged("IsAssemblyTestPointBottom");
        }

        private TMaskExpansionMode GetSolderMaskExpansionMode()
        {
            if (DataObjectsInternal == null)
            {
                return default(TMaskExpansionMode);
            }
            // The same unboxing rule as Mode applies, here for TMaskExpansionMode, which is one of
            // the two properties whose choices come from MaskExpansionModePossibleValues.
            return (TMaskExpansionMode)GetDataObjectPropertyValue("SolderMaskExpansionMode")!;
        }

        private void SetSolderMaskExpansionMode(TMaskExpansionMode newValue)
        {
            SetDataObjectPropertyValue("SolderMaskExpansionMode", newValue);
            OnPropertyChanged("SolderMaskExpansionMode");
        }

        private SmartNumericValue<Int32>? GetSolderMaskExpansionTop()
        {
            if (DataObjectsInternal == null)
            {
                return default(SmartNumericValue<Int32>);
            }
            return (SmartNumericValue<Int32>)(Int32)GetDataObjectPropertyValue("SolderMaskExpansionTop")!;
        }

        private void SetSolderMaskExpansionTop(SmartNumericValue<Int32>? newValue)
        {
            SetDataObjectPropertyValue("SolderMaskExpansionTop", newValue);
            OnPropertyChanged("SolderMaskExpansionTop");
        }

        private SmartNumericValue<Int32>? GetSolderMaskExpansionBottom()
        {
            if (DataObjectsInternal == null)
            {
                return default(SmartNumericValue<Int32>);
            }
            return (SmartNumericValue<Int32>)(Int32)GetDataObjectPropertyValue("SolderMaskExpansionBottom")!;
        }

        private void SetSolderMaskExpansionBottom(SmartNumericValue<Int32>? newValue)
        {
            SetDataObjectPropertyValue("SolderMaskExpansionBottom", newValue);
            OnPropertyChanged("SolderMaskExpansionBottom");
        }

        private Boolean GetSolderMaskExpansionFromHoleEdge()
        {
            if (DataObjectsInternal == null)
            {
                return default(Boolean);
            }
            return (Boolean)GetDataObjectPropertyValue("SolderMaskExpansionFromHoleEdge")!;
        }

        private void SetSolderMaskExpansionFromHoleEdge(Boolean newValue)
        {
            SetDataObjectPropertyValue("SolderMaskExpansionFromHoleEdge", newValue);
            OnPropertyChanged("SolderMaskExpansionFromHoleEdge");
        }

        private Boolean GetUseSameExpansions()
        {
            if (DataObjectsInternal == null)
            {
                return default(Boolean);
            }
            // UseSameExpansions is read directly from the data objects. The BeginUpdate/EndUpdate
            // bracket applies only to writes made through the public setter.
            return (Boolean)GetDataObjectPropertyValue("UseSameExpansions")!;
        }

        private void SetUseSameExpansions(Boolean newValue)
        {
            SetDataObjectPropertyValue("UseSameExpansions", newValue);
            OnPropertyChanged("UseSameExpansions");
        }

        private Boolean GetIsTentingBottom()
        {
            if (DataObjectsInternal == null)
            {
                return default(Boolean);
            }
            return (Boolean)GetDataObjectPropertyValue("IsTentingBottom")!;
        }

        private void SetIsTentingBottom(Boolean newValue)
        {
            SetDataObjectPropertyValue("IsTentingBottom", newValue);
            OnPropertyChanged("IsTentingBottom");
        }

        private Boolean GetIsTentingTop()
        {
            if (DataObjectsInternal == null)
            {
                return default(Boolean);
            }
            return (Boolean)GetDataObjectPropertyValue("IsTentingTop")!;
        }

        private void SetIsTentingTop(Boolean newValue)
        {
            // PropertyChanged names only IsTentingTop. The tenting callback fires afterwards from
            // the public setter, not from this method.
            SetDataObjectPropertyValue("IsTentingTop", newValue);
            OnPropertyChanged("IsTentingTop");
        }

        #endregion        
    }
}
