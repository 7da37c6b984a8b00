/*
 * A view model that exposes the via shielding settings of the loaded data objects to the property
 * editor. Each public property reads its value through a private Get method and writes through a
 * guarded setter that calls the matching private Set method. The Set methods submit a cumulative
 * change, refresh dependent properties (the numeric and flag ones only), then raise
 * PropertyChanged. Net values are unwrapped before submission and wrapped again as PcbNet wrappers
 * when read. Each property has its own suppress flag, so a nested assignment made while that
 * property's set is in progress is ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    using Common = Melnotro.Designer.InteractiveProperties.Contracts.Common;

    public class PcbViaShieldingViewModel : PcbViaTemplateBasedViewModel, IPcbNetHolder
    {
        #region Fields

        /// <summary>
        /// True only while the Net setter runs, so any assignment to Net made during SetNet, for
        /// example from a handler reacting to its PropertyChanged, is dropped instead of recursing;
        /// every other supress field below plays the same role for the property it is named after.
        /// </summary>
        private bool supressNet;

        private bool supressTemplateViaNet;

        private bool supressRowSpacing;

        private bool supressStagger;

        private bool supressDistance;

        private bool supressGrid;

        private bool supressRowCount;

        private bool supressAddShielding;

        private bool supressAddClearanceCutout;

        private bool supressSelectedObjects;

        #endregion

        #region Ctors

        /// <summary>Initializes a new instance of <see cref="PcbViaShieldingViewModel"/> class.</summary>
        /// <param name="navigationPcbService">The navigation service interface.</param>
        /// <param name="settingsService">The settings service.</param>
        public PcbViaShieldingViewModel(INavigationPcbService navigationPcbService, ISettingsService settingsService)
            : base(navigationPcbService, settingsService)
        {
        }

        #endregion

        /// <inheritdoc cref="IViewModel.GetAssociatedBehaviorTypes" />
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // A new list is built on each call, so a caller that changes the returned collection
            // does not affect later calls.
            return new List<Type>
                       {
                           typeof(PcbNetActionBehavior), 
                           typeof(PcbStackObjectSolderMaskExpansionBehavior),
                           typeof(PcbStackObjectLinkedToLibraryBehavior), 
                           typeof(PcbViaTemplateBasedBehavior)
                       };
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            // DataObjects casts each entry of DataObjectsInternal to this type, so any entry of
            // another type makes that enumeration throw InvalidCastException.
            get { return typeof(PcbViaShieldingDataObject); }
        }

        [ViewGeneratorIgnore]
        public IEnumerable<PcbViaShieldingDataObject> DataObjects
        {
            // Yields null, not an empty sequence, when nothing is loaded; Cast is lazy, so a wrong
            // element type fails only when the sequence is enumerated.
            get { return this.DataObjectsInternal == null ? null : this.DataObjectsInternal.Cast<PcbViaShieldingDataObject>(); }

            set
            {
                // Reference comparison: assigning the same collection instance raises no
                // notification, while a different instance with equal contents still does.
                if (this.DataObjectsInternal == value) return;

                this.DataObjectsInternal = value;
                this.OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "Via Shielding"; }
        }

        public string NetClassName
        {
            // Read-only; it has no setter and so takes no part in the cumulative change path the
            // other properties use.
            get { return GetNetClassName(); }
        }

        #region Via Shielding
        public IBaseWrapper Net
        {
            get { return this.GetNet(); }
            set {
                // The finally block clears the flag even when SetNet throws, so a failed set does
                // not block every later assignment to Net.
                if (!supressNet) {
                    try { supressNet = true; SetNet(value);}
                    finally { supressNet = false; }
                }
            }
        }
        public IBaseWrapper TemplateViaNet
        {
            get { return this.GetTemplateViaNet(); }
            set {
                if (!supressTemplateViaNet) {
                    try { supressTemplateViaNet = true; SetTemplateViaNet(value);}
                    finally { supressTemplateViaNet = false; }
                }
            }
        }
        /// <summary>Gets or sets the value for Row Spacing property in EDIT view and to the target via(s)</summary>
        [ConverterType("LengthConverter")]
        public Common.SmartNumericValue<int> RowSpacing
        {
            // Null when no data objects are loaded.
            get { return this.GetRowSpacing(); }
            set {
                if (!supressRowSpacing) {
                    try { supressRowSpacing = true; SetRowSpacing(value);}
                    finally { supressRowSpacing = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Stagger property in EDIT view and to the target via(s)</summary>
        public bool Stagger
        {
            get { return this.GetStagger(); }
            set {
                if (!supressStagger) {
                    try { supressStagger = true; SetStagger(value);}
                    finally { supressStagger = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Distance property in EDIT view and to the target via(s)</summary>
        [ConverterType("LengthConverter")]
        public Common.SmartNumericValue<int> Distance
        {
            get { return this.GetDistance(); }
            set {
                if (!supressDistance) {
                    try { supressDistance = true; SetDistance(value);}
                    finally { supressDistance = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Grid property in EDIT view and to the target via(s)</summary>
        [ConverterType("LengthConverter")]
        public Common.SmartNumericValue<int> Grid
        {
            get { return this.GetGrid(); }
            set {
                if (!supressGrid) {
                    try { supressGrid = true; SetGrid(value);}
                    finally { supressGrid = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Row Count property in EDIT view and to the target via(s)</summary>
        public int RowCount
        {
            // 0 when no data objects are loaded, which cannot be told apart from a real row count
            // of 0.
            get { return this.GetRowCount(); }
            set {
                if (!supressRowCount) {
                    try { supressRowCount = true; SetRowCount(value);}
                    finally { supressRowCount = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Add Shielding property in EDIT view and to the target via(s)</summary>
        public bool AddShielding
        {
            get { return this.GetAddShielding(); }
            set {
                if (!supressAddShielding) {
                    try { supressAddShielding = true; SetAddShielding(value);}
                    finally { supressAddShielding = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Add Clearance Cutout property in EDIT view and to the target via(s)</summary>
        public bool AddClearanceCutout
        {
            get { return this.GetAddClearanceCutout(); }
            set {
                if (!supressAddClearanceCutout) {
                    try { supressAddClearanceCutout = true; SetAddClearanceCutout(value);}
                    finally { supressAddClearanceCutout = false; }
                }
            }
        }
        #endregion

        /// <summary>Gets or sets the value for Selected Objects property in EDIT view and to the target via(s)</summary>
        public bool SelectedObjects
        {
            get { return this.GetSelectedObjects(); }
            set {
                if (!supressSelectedObjects) {
                    try { supressSelectedObjects = true; SetSelectedObjects(value);}
                    finally { supressSelectedObjects = false; }
                }
            }
        }

        private string GetNetClassName()
        {
            // With nothing loaded this returns null before any lookup is attempted.
            if (this.DataObjectsInternal == null) return null;

            // Reads through GetDataObjectPropertyValue rather than the accumulated value used by
            // the numeric and flag getters; the cast accepts null but throws InvalidCastException
            // if the stored value is not a string.
            var returnValue = (string)GetDataObjectPropertyValue("NetClassName");
            return returnValue;
        }

        #region [Via Shielding]

        private IBaseWrapper GetNet()
        {
            var returnValue = GetDataObjectPropertyValue("Net");
            // A null net is replaced by the placeholder the base class supplies for an empty list
            // selection; the as cast yields null if that placeholder is not an IBaseWrapper.
            if (returnValue == null)
                return GetEmptySelectionForExternalListProperty("Net") as IBaseWrapper;

            // wrap for Editable Property Editors
            var retVal = this.WrapExternalObject(returnValue, BaseWrapperType.PcbNet);
            return retVal;
        }

        private void SetNet(IBaseWrapper newValue)
        {
            // The raw wrapped object is submitted, not the wrapper, and null clears the value;
            // unlike the numeric setters, no dependent properties are updated here.
            SubmitCumulativeChange("Net", newValue == null ? null : newValue.WrappedObject);
            OnPropertyChanged("Net");
        }

        private IBaseWrapper GetTemplateViaNet()
        {
            // Same lookup, placeholder and PcbNet wrapping as GetNet, but keyed on TemplateViaNet.
            var returnValue = GetDataObjectPropertyValue("TemplateViaNet");
            if (returnValue == null)
                return GetEmptySelectionForExternalListProperty("TemplateViaNet") as IBaseWrapper;

            // wrap for Editable Property Editors
            var retVal = this.WrapExternalObject(returnValue, BaseWrapperType.PcbNet);
            return retVal;
        }

        private void SetTemplateViaNet(IBaseWrapper newValue)
        {
            SubmitCumulativeChange("TemplateViaNet", newValue == null ? null : newValue.WrappedObject);
            OnPropertyChanged("TemplateViaNet");
        }

        private Common.SmartNumericValue<int> GetRowSpacing()
        {
            if (this.DataObjectsInternal == null) return null;

            // The accumulated value arrives either as a SmartNumericValue<int> already or as a
            // boxed int.
            var returnValue = (object)GetAccumulatedPropertyValue("RowSpacing");
            {
                var convertedValue = returnValue as Common.SmartNumericValue<int>;
                // An existing SmartNumericValue<int> is returned as it is.
                if (convertedValue != null) return convertedValue;
                // Otherwise the value is unboxed to int and turned into a SmartNumericValue<int>
                // by that type's conversion from int; for example a boxed 250 becomes a value of
                // 250. A null or non-int value throws here.
                return (Common.SmartNumericValue<int>)(int)returnValue;
            }
        }

        private void SetRowSpacing(Common.SmartNumericValue<int> newValue)
        {
            // Order matters: the change is submitted first so that UpdateDependentProperties and
            // the PropertyChanged listeners already see the new value.
            SubmitCumulativeChange("RowSpacing", newValue);
            UpdateDependentProperties("RowSpacing");
            OnPropertyChanged("RowSpacing");
        }

        private bool GetStagger()
        {
            if (this.DataObjectsInternal == null) return false;

            // Unboxing requires the accumulated value to be a non-null bool; anything else throws.
            var returnValue = (bool)GetAccumulatedPropertyValue("Stagger");
            return returnValue;
        }

        private void SetStagger(bool newValue)
        {
            SubmitCumulativeChange("Stagger", newValue);
            UpdateDependentProperties("Stagger");
            OnPropertyChanged("Stagger");
        }

        private Common.SmartNumericValue<int> GetDistance()
        {
            if (this.DataObjectsInternal == null) return null;

            // Same two-form conversion as GetRowSpacing, keyed on Distance.
            var returnValue = (object)GetAccumulatedPropertyValue("Distance");
            {
                var convertedValue = returnValue as Common.SmartNumericValue<int>;
                if (convertedValue != null) return convertedValue;
                return (Common.SmartNumericValue<int>)(int)returnValue;
            }
        }

        private void SetDistance(Common.SmartNumericValue<int> newValue)
        {
            SubmitCumulativeChange("Distance", newValue);
            UpdateDependentProperties("Distance");
            OnPropertyChanged("Distance");
        }

        private Common.SmartNumericValue<int> GetGrid()
        {
            if (this.DataObjectsInternal == null) return null;

            // Same two-form conversion as GetRowSpacing, keyed on Grid.
            var returnValue = (object)GetAccumulatedPropertyValue("Grid");
            {
                var convertedValue = returnValue as Common.SmartNumericValue<int>;
                if (convertedValue != null) return convertedValue;
                return (Common.SmartNumericValue<int>)(int)returnValue;
            }
        }

        private void SetGrid(Common.SmartNumericValue<int> newValue)
        {
            SubmitCumulativeChange("Grid", newValue);
            UpdateDependentProperties("Grid");
            OnPropertyChanged("Grid");
        }

        private int GetRowCount()
        {
            if (this.DataObjectsInternal == null) return default(int);

            // Unboxing requires a non-null int.
            var returnValue = (int)GetAccumulatedPropertyValue("RowCount");
            return returnValue;
        }

        private void SetRowCount(int newValue)
        {
            SubmitCumulativeChange("RowCount", newValue);
            UpdateDependentProperties("RowCount");
            OnPropertyChanged("RowCount");
        }

        private bool GetAddShielding()
        {
            if (this.DataObjectsInternal == null) return false;

            // Unboxing requires a non-null bool.
            var returnValue = (bool)GetAccumulatedPropertyValue("AddShielding");
            return returnValue;
        }

        private void SetAddShielding(bool newValue)
        {
            SubmitCumulativeChange("AddShielding", newValue);
            UpdateDependentProperties("AddShielding");
            OnPropertyChanged("AddShielding");
        }

        private bool GetAddClearanceCutout()
        {
            if (this.DataObjectsInternal == null) return false;

            // Unboxing requires a non-null bool.
            var returnValue = (bool)GetAccumulatedPropertyValue("AddClearanceCutout");
            return returnValue;
        }

        private void SetAddClearanceCutout(bool newValue)
        {
            SubmitCumulativeChange("AddClearanceCutout", newValue);
            UpdateDependentProperties("AddClearanceCutout");
            OnPropertyChanged("AddClearanceCutout");
        }

        #endregion

        private bool GetSelectedObjects()
        {
            if (this.DataObjectsInternal == null) return false;

            // Unboxing requires a non-null bool; the value reflects the accumulated value of all
            // loaded objects, not the selection itself.
            var returnValue = (bool)GetAccumulatedPropertyValue("SelectedObjects");
            return returnValue;
        }

        private void SetSelectedObjects(bool newValue)
        {
            // Follows the same submit, update dependents, notify order as the other setters.
            SubmitCumulativeChange("SelectedObjects", newValue);
            UpdateDependentProperties("SelectedObjects");
            OnPropertyChanged("SelectedObjects");
        }
    }
}
