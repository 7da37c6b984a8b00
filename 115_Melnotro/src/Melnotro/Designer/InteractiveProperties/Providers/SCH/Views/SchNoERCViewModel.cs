/*
 * Presents schematic No ERC marker properties to a property editor and manages the list of
 * violation types each marker suppresses. Scalar properties use the usual pattern: getters fall
 * back to fixed defaults while no data objects are attached, and setters pass through a
 * per-property re-entry flag to private Set methods. Those methods write through the base class by
 * name and raise change notification. Adding violations and turning SuppressAll off both go
 * through the first data object's EditViolations, which receives every selected marker. Deletion
 * removes each selected violation type from every marker inside a BeginUpdate/EndUpdate batch and
 * then reloads.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchNoERCViewModel : SchGraphicalObjectViewModel
    {   
        #region Overridden Members

        public override IEnumerable<System.Type> GetAssociatedBehaviorTypes()
        {
            return new List<System.Type>
            {
                typeof(SchLocationBehavior),
                typeof(SchNoERCBehavior)
            };
        }

        /// <summary>
        /// Only SuppressAll gets a fixed choice list, and every other property defers to the base.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            if (prop.Name == nameof(SuppressAll))
                return SuppressAllPossibleValues;

            return base.GetPropertyPossibleValues(prop);
        }
        /// <summary>
        /// A shared static array, so every instance offers the same two values in this order.
        /// </summary>
        private static readonly object[] SuppressAllPossibleValues = new object[] { false, true };

        public bool IsViolationListVisible
        {
            // Computed from SuppressAll on every read, with no stored state of its own.
            get { return !SuppressAll; }
        }
        public SchErrorToSuppressWrapper SelectedViolationType { get; set; }

        #endregion //OverriddenMembers

        #region MiscProperties
        public ICommand AddViolationCommand
        {
            get
            {
                // The command is created on first access and reused. Its can-execute lambda always
                // returns true, so it stays enabled even with no data objects, in which case
                // AddViolation does nothing.
                return addViolationCommand ??= new RelayCommand(_ => AddViolation(), _ => true, nameof(AddViolationCommand), 
                    this);
            }
        }
        private RelayCommand addViolationCommand;
        void AddViolation()
        {
            // EditViolations is called on the first marker but receives the whole selection. A
            // null result (no data objects) or false skips Reload, and only true refreshes the
            // view.
            if (DataObjects?.FirstOrDefault()?.EditViolations(DataObjects) == true)
                Reload();
        }
        public ICommand DeleteViolationCommand
        {
            get
            {
                // The command is created on first access, and its availability comes from
                // CanDeleteViolation on each check.
                return deleteViolationCommand ??= new RelayCommand(_ => DeleteViolation(), _ => CanDeleteViolation(),
                    nameof(DeleteViolationCommand), this);
            }
        }
        private RelayCommand deleteViolationCommand;
        bool CanDeleteViolation()
        {
            // Enabled only when at least one type is selected and each marker has more suppressed
            // types than are selected. Example: a marker with 3 suppressed types and 2 selected
            // gives 3 > 2, so the command is enabled. With 2 of 2 selected it is disabled. Every
            // marker must pass, so one marker with a short list disables the command for the whole
            // selection.
            return DataObjects != null && SelectedViolationTypes.Count > 0 && DataObjects.All(d => d.SuppressedErrorTypes.Count() > SelectedViolationTypes.Count);
        }
        void DeleteViolation()
        {
            if (DataObjects is null)
                return;

            // The timer starts before BeginUpdate and stops after EndUpdate, so the recorded time
            // includes closing the batch.
            var watchDeleteViolationCommand = StartRecordTime();
            BeginUpdate();

            try
            {
                if(SelectedViolationTypes.Count > 0)
                {
                    // Each selected type is removed from every marker, looping over selected types
                    // first and markers second.
                    foreach(var violationType in SelectedViolationTypes)
                    {
                        foreach(var d in DataObjects)
                        {
                            d.RemoveViolation(violationType);
                        }
                    }
                }
            }
            finally
            {
                // The batch is closed and the timer stopped even if a removal throws, which keeps
                // BeginUpdate and EndUpdate paired.
                EndUpdate(true);
                StopRecordTime(watchDeleteViolationCommand, nameof(DeleteViolationCommand));
            }

            // Reached only when every removal completed, and after the batch is closed. An
            // exception propagates out of the finally block and skips this reload.
            Reload();
        }

        #endregion //MiscProperties

        #region GlobalProperties

        /// <summary>
        /// Describes the type of IDataObject associated with this ViewModel.
        /// </summary>
        [ViewGeneratorIgnore]
        public override System.Type DataObjectType
        {
            get { return typeof(SchNoERCDataObject); }
        }

        /// <summary>
        /// Returns the set of IDataObject items wrapped by this ViewModel, as properly-typed actual objects.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchNoERCDataObject> DataObjects
        {
            // Cast is lazy, so an item that is not a SchNoERCDataObject throws
            // InvalidCastException only when enumerated.
            get { return DataObjectsInternal?.Cast<SchNoERCDataObject>(); }
            set
            {
                // This is a reference comparison, so assigning the same collection again raises no
                // notification.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "No ERC"; }
        }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            // The editor focuses Rotation by default.
            get { return nameof(Rotation); }
        }

        #endregion //GlobalProperties

        #region Properties

        [DisplayName("Suppress all violations")]
        public bool SuppressAll
        {
            get { return GetSuppressAll(); }
            set
            {
                // The flag ignores a nested assignment to SuppressAll made while SetSuppressAll
                // runs, including one made while EditViolations is open. The finally block clears
                // it even if the write or the edit throws. The other guarded setters in this class
                // follow the same pattern.
                if (!supressSuppressAll)
                {
                    try
                    {
                        supressSuppressAll = true;
                        SetSuppressAll(value);
                    }
                    finally
                    {
                        supressSuppressAll = false;
                    }
                }
            }
        }
        private bool supressSuppressAll;

        /// <summary>
        /// nameof yields the plain text "SchLengthValueConverter", the same converter name the
        /// attribute would get as a string literal.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter)),
        HiddenWhenPlacing()]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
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
        private bool supressX;

        [ConverterType(nameof(SchLengthValueConverter)),
        HiddenWhenPlacing()]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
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
        private bool supressY;

        public Rt_Schematic.TRotationBy90 Rotation
        {
            get { return GetRotation(); }
            set
            {
                if (!supressRotation)
                {
                    try
                    {
                        supressRotation = true;
                        SetRotation(value);
                    }
                    finally
                    {
                        supressRotation = false;
                    }
                }
            }
        }
        private bool supressRotation;

        public Rt_Schematic.TNoERCSymbol Symbol
        {
            get { return GetSymbol(); }
            set
            {
                if (!supressSymbol)
                {
                    try
                    {
                        supressSymbol = true;
                        SetSymbol(value);
                    }
                    finally
                    {
                        supressSymbol = false;
                    }
                }
            }
        }
        private bool supressSymbol;

        public uint Color
        {
            get { return GetColor(); }
            set
            {
                if (!supressColor)
                {
                    try
                    {
                        supressColor = true;
                        SetColor(value);
                    }
                    finally
                    {
                        supressColor = false;
                    }
                }
            }
        }
        private bool supressColor;

        public bool Locked
        {
            get { return GetLocked(); }
            set
            {
                if (!supressLocked)
                {
                    try
                    {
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
        private bool supressLocked;

        [DisplayName("Active")]
        public bool IsActive
        {
            get { return GetIsActive(); }
            set
            {
                if (!supressIsActive)
                {
                    try
                    {
                        supressIsActive = true;
                        SetIsActive(value);
                    }
                    finally
                    {
                        supressIsActive = false;
                    }
                }
            }
        }
        private bool supressIsActive;

        public string ConnectionPairsToSuppress
        {
            get { return GetConnectionPairsToSuppress(); }
            set
            {
                if (!supressConnectionPairsToSuppress)
                {
                    try
                    {
                        supressConnectionPairsToSuppress = true;
                        SetConnectionPairsToSuppress(value);
                    }
                    finally
                    {
                        supressConnectionPairsToSuppress = false;
                    }
                }
            }
        }
        private bool supressConnectionPairsToSuppress;

        public string ErrorKindSetToSuppress
        {
            get { return GetErrorKindSetToSuppress(); }
            set
            {
                if (!supressErrorKindSetToSuppress)
                {
                    try
                    {
                        supressErrorKindSetToSuppress = true;
                        SetErrorKindSetToSuppress(value);
                    }
                    finally
                    {
                        supressErrorKindSetToSuppress = false;
                    }
                }
            }
        }
        private bool supressErrorKindSetToSuppress;

        public string SuppressableErrors
        {
            // SuppressableErrors has no setter, so it changes only through the data objects.
            get { return GetSuppressableErrors(); }
        }

        public IEnumerable<SchErrorToSuppressWrapper> SuppressedErrorTypes
        {
            // CanDeleteViolation counts each data object's own SuppressedErrorTypes, not this
            // value.
            get { return GetSuppressedErrorTypes(); }
        }

        /// <summary>
        /// The collection starts empty, so CanDeleteViolation and DeleteViolation can read Count
        /// before anything is selected. Because it has a public setter, a replacement collection
        /// takes effect on the next command check.
        /// </summary>
        public ObservableCollection<SchErrorToSuppressWrapper> SelectedViolationTypes { get; set; } = new ObservableCollection<SchErrorToSuppressWrapper>();

        #endregion //Properties

        #region Methods

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;

            // The stored value must be a boxed int. It is unboxed to int before conversion, so any
            // other boxed type throws InvalidCastException. With no data objects the method
            // returns null rather than zero.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        private Rt_Schematic.TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal == null)
                return Rt_Schematic.TRotationBy90.eRotation0;

            return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(Rt_Schematic.TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private Rt_Schematic.TNoERCSymbol GetSymbol()
        {
            // eSymbolArrowsCircle is the symbol shown while no data objects are attached.
            if (DataObjectsInternal == null)
                return Rt_Schematic.TNoERCSymbol.eSymbolArrowsCircle;

            return (Rt_Schematic.TNoERCSymbol)GetDataObjectPropertyValue(nameof(Symbol));
        }

        private void SetSymbol(Rt_Schematic.TNoERCSymbol newValue)
        {
            SetDataObjectPropertyValue(nameof(Symbol), newValue);
            OnPropertyChanged(nameof(Symbol));
        }

        private uint GetColor()
        {
            // Zero is shown while no data objects are attached.
            if (DataObjectsInternal == null)
                return 0;

            return (uint)GetDataObjectPropertyValue(nameof(Color));
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(Color), newValue);
            OnPropertyChanged(nameof(Color));
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        private bool GetIsActive()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue(nameof(IsActive));
        }

        private void SetIsActive(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsActive), newValue);
            OnPropertyChanged(nameof(IsActive));
        }

        private bool GetSuppressAll()
        {
            // With no data objects this returns false, so IsViolationListVisible reports true.
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue(nameof(SuppressAll));
        }

        private void SetSuppressAll(bool newValue)
        {
            // Turning SuppressAll on writes immediately. Turning it off writes only if
            // EditViolations returns true. Example: the user clears the box and EditViolations
            // returns false, so nothing is written, no notification is raised, and the getter
            // still returns true.
            if (newValue)
            {
                SetDataObjectPropertyValue(nameof(SuppressAll), newValue);
                OnPropertyChanged(nameof(SuppressAll));
            }
            else
            {
                // The result is null when there are no data objects, which fails the true check
                // below just as false does.
                var result = DataObjects?.FirstOrDefault()?.EditViolations(DataObjects);

                if (result == true)
                {
                    SetDataObjectPropertyValue(nameof(SuppressAll), newValue);
                    OnPropertyChanged(nameof(SuppressAll));
                }
            }
        }

        private string GetConnectionPairsToSuppress()
        {
            if (DataObjectsInternal == null)
                return null;

            return (string)GetDataObjectPropertyValue(nameof(ConnectionPairsToSuppress));
        }

        private void SetConnectionPairsToSuppress(string newValue)
        {
            SetDataObjectPropertyValue(nameof(ConnectionPairsToSuppress), newValue);
            OnPropertyChanged(nameof(ConnectionPairsToSuppress));
        }

        private string GetErrorKindSetToSuppress()
        {
            if (DataObjectsInternal == null)
                return null;

            return (string)GetDataObjectPropertyValue(nameof(ErrorKindSetToSuppress));
        }

        private void SetErrorKindSetToSuppress(string newValue)
        {
            SetDataObjectPropertyValue(nameof(ErrorKindSetToSuppress), newValue);
            OnPropertyChanged(nameof(ErrorKindSetToSuppress));
        }

        private string GetSuppressableErrors()
        {
            if (DataObjectsInternal == null)
                return null;

            return (string)GetDataObjectPropertyValue(nameof(SuppressableErrors));
        }

        private IEnumerable<SchErrorToSuppressWrapper> GetSuppressedErrorTypes()
        {
            if (DataObjectsInternal == null)
                return null;

            // A reference cast: null passes through, and a value that does not implement the
            // interface throws InvalidCastException.
            return (IEnumerable<SchErrorToSuppressWrapper>)GetDataObjectPropertyValue(nameof(SuppressedErrorTypes));
        }

        #endregion //Methods
        
        #region Constructors

        public SchNoERCViewModel()
        {
        }

        #endregion //Constructors
    }
}
