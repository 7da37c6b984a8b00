/*
 * A view model that exposes the via stitching settings of the loaded data objects to the property
 * editor, using the same guarded get and set scheme as the shielding view model. It adds a command
 * that starts area editing on the first data object inside a BeginUpdate/EndUpdate bracket. If
 * that editing reports a change, the pending IsConstrainArea change is discarded. It also
 * overrides validation so that Grid and HoleSize are checked against each other; SetGrid and
 * SetHoleSize validate before they submit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    using Common = Melnotro.Designer.InteractiveProperties.Contracts.Common;

    [WarmUp]
    public class PcbViaStitchingViewModel : PcbViaTemplateBasedViewModel, IPcbNetHolder
    {
        /// <summary>
        /// Format slots: {0} is the grid step and {1} is the hole size, both passed through
        /// LengthValueConverter in the current MeasurementSystem before formatting.
        /// </summary>
        private const string GridHoleSizeValidationError = "Grid step ({0}) should not be less then Via Hole size ({1})";

        /// <summary>
        /// Created on the first read of EditAreaCommand and reused afterwards.
        /// </summary>
        private RelayCommand editAreaCommandName;

        #region Fields

        private bool supressNet;

        private bool supressOffsetX;

        private bool supressOffsetY;

        private bool supressStagger;

        private bool supressGrid;

        private bool supressHoleSize;

        private bool supressDefaultViaPadClearance;

        private bool supressPullback;

        private bool supressIsConstrainArea;

        #endregion

        #region Ctors

        /// <summary>Initializes a new instance of <see cref="PcbViaStitchingViewModel"/> class.</summary>
        /// <param name="navigationPcbService">The navigation service interface.</param>
        /// <param name="settingsService">The settings service.</param>
        public PcbViaStitchingViewModel(INavigationPcbService navigationPcbService, ISettingsService settingsService)
            : base(navigationPcbService, settingsService)
        {
        }

        #endregion

        /// <inheritdoc cref="IViewModel.GetAssociatedBehaviorTypes" />
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // Adds PcbViaStitchingBehavior to the four behaviors also attached to the shielding
            // view model; a new list is returned on each call.
            return new List<Type>
                       {
                           typeof(PcbNetActionBehavior),
                           typeof(PcbStackObjectSolderMaskExpansionBehavior),
                           typeof(PcbStackObjectLinkedToLibraryBehavior),
                           typeof(PcbViaTemplateBasedBehavior),
                           typeof(PcbViaStitchingBehavior)
                       };
        }

        public ICommand EditAreaCommand
        {
            get
            {
                // Lazy creation without locking; the command is built once and then returned on
                // each read.
                if (editAreaCommandName == null)
                {
                    // The parameter p is ignored and the can-execute predicate is always true, so
                    // the command is enabled regardless of state.
                    editAreaCommandName = new RelayCommand(
                        p => EditArea(), 
                        p => true,
                        "EditAreaCommand",
                        this);
                }

                return editAreaCommandName;
            }
        }

        private void EditArea()
        {
            try
            {
                // BeginUpdate is paired with EndUpdate(true) in the finally block, so the update
                // bracket is closed even if EditArea throws.
                BeginUpdate();
                // Only the first data object is edited. This requires DataObjects to be non-null
                // and non-empty; otherwise FirstOrDefault throws or yields null and the call
                // fails.
                bool editingChanged = DataObjects.FirstOrDefault().EditArea(true);
                if (editingChanged)
                {
                    // If the area was actually changed, any pending cumulative change to
                    // IsConstrainArea is dropped.
                    CancelCumulativeChange("IsConstrainArea");
                }
            }
            finally
            {
                EndUpdate(true);
            }
        }

        /// <summary>
        /// Enforces that the grid step is not smaller than the hole size from both sides: a new
        /// Grid is compared with the current HoleSize, and a new HoleSize with the current Grid.
        /// For example, with a hole size of 300 a grid of 250 fails, while a grid of 300 passes
        /// because equal values are allowed.
        /// </summary>
        protected override bool IsPropertyValueValid(string propName, object newValue, out string message)
        {
            switch (propName)
            {
                case "Grid":
                    if (HoleSize > Convert.ToInt32(newValue))
                    {
                        LengthValueConverter l = new LengthValueConverter();
                        // Both values are converted for display in the current measurement system
                        // before they are put into the message.
                        message = string.Format(GridHoleSizeValidationError, l.Convert(newValue, MeasurementSystem), l.Convert(HoleSize, MeasurementSystem));
                        return false;
                    }

                    break;

                case "HoleSize":
                    if (Convert.ToInt32(newValue) > Grid)
                    {
                        LengthValueConverter l = new LengthValueConverter();
                        message = string.Format(GridHoleSizeValidationError, l.Convert(Grid, MeasurementSystem), l.Convert(newValue, MeasurementSystem));
                        return false;
                    }

                    break;
            }

            // All other properties, and Grid or HoleSize values that pass the check above, fall
            // through to the base validation, which also sets message.
            return base.IsPropertyValueValid(propName, newValue, out message);
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(PcbViaStitchingDataObject); }
        }

        [ViewGeneratorIgnore]
        public IEnumerable<PcbViaStitchingDataObject> DataObjects
        {
            // Yields null when nothing is loaded; the cast is lazy, so an element of the wrong
            // type throws only during enumeration.
            get { return this.DataObjectsInternal == null ? null : this.DataObjectsInternal.Cast<PcbViaStitchingDataObject>(); }

            set
            {
                // Reference comparison: the same instance raises nothing, while a different
                // instance with equal contents still raises a notification.
                if (this.DataObjectsInternal == value) return;

                this.DataObjectsInternal = value;
                this.OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "Via Stitching"; }
        }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            // Names the property the editor should focus first.
            get { return "IsConstrainArea"; }
        }

        #region Via Stitching

        public IBaseWrapper Net
        {
            get { return this.GetNet(); }
            set {
                if (!supressNet) {
                    // The finally block clears the flag even when SetNet throws, so later
                    // assignments to Net are not blocked.
                    try { supressNet = true; SetNet(value);}
                    finally { supressNet = false; }
                }
            }
        }
        /// <summary>Gets or sets the value for X Origin offset property in EDIT view and to the target via(s)</summary>
        [ConverterType("LengthConverter")]
        public Common.SmartNumericValue<int> OffsetX
        {
            get { return this.GetOffsetX(); }
            set {
                if (!supressOffsetX) {
                    try { supressOffsetX = true; SetOffsetX(value);}
                    finally { supressOffsetX = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Y Origin offset property in EDIT view and to the target via(s)</summary>
        [ConverterType("LengthConverter")]
        public Common.SmartNumericValue<int> OffsetY
        {
            get { return this.GetOffsetY(); }
            set {
                if (!supressOffsetY) {
                    try { supressOffsetY = true; SetOffsetY(value);}
                    finally { supressOffsetY = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Stagger grid property in EDIT view and to the target via(s)</summary>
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

        /// <summary>Gets or sets the value for Grid step property in EDIT view and to the target via(s)</summary>
        [ConverterType("LengthConverter")]
        public Common.SmartNumericValue<int> Grid
        {
            // Null when no data objects are loaded.
            get { return this.GetGrid(); }
            set {
                if (!supressGrid) {
                    try { supressGrid = true; SetGrid(value);}
                    finally { supressGrid = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Hole Size property in EDIT view and to the target via(s)</summary>
        [DisplayName("Hole Size")]
        [ConverterType("LengthConverter")]
        public Common.SmartNumericValue<int> HoleSize
        {
            // Null when no data objects are loaded; IsPropertyValueValid reads this getter when a
            // new Grid is checked.
            get { return this.GetHoleSize(); }
            set {
                if (!supressHoleSize) {
                    try { supressHoleSize = true; SetHoleSize(value);}
                    finally { supressHoleSize = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Default Via Pad Clearance property in EDIT view and to the target via(s)</summary>
        [ConverterType("LengthConverter")]
        public Common.SmartNumericValue<int> DefaultViaPadClearance
        {
            get { return this.GetDefaultViaPadClearance(); }
            set {
                if (!supressDefaultViaPadClearance) {
                    try { supressDefaultViaPadClearance = true; SetDefaultViaPadClearance(value);}
                    finally { supressDefaultViaPadClearance = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Pullback property in EDIT view and to the target via(s)</summary>
        [ConverterType("LengthConverter")]
        public Common.SmartNumericValue<int> Pullback
        {
            get { return this.GetPullback(); }
            set {
                if (!supressPullback) {
                    try { supressPullback = true; SetPullback(value);}
                    finally { supressPullback = false; }
                }
            }
        }

        /// <summary>Gets or sets the value for Constrain Area property in EDIT view and to the target via(s)</summary>
        public bool IsConstrainArea
        {
            get { return this.GetIsConstrainArea(); }
            set {
                if (!supressIsConstrainArea) {
                    try { supressIsConstrainArea = true; SetIsConstrainArea(value);}
                    finally { supressIsConstrainArea = false; }
                }
            }
        }
        #endregion

        #region [Via Stitching]

        private IBaseWrapper GetNet()
        {
            var returnValue = GetDataObjectPropertyValue("Net");
            // A null net becomes the base class's empty list selection placeholder, or null if
            // that placeholder is not an IBaseWrapper.
            if (returnValue == null)
                return GetEmptySelectionForExternalListProperty("Net") as IBaseWrapper;

            // wrap for Editable Property Editors
            var retVal = this.WrapExternalObject(returnValue, BaseWrapperType.PcbNet);
            return retVal;
        }

        private void SetNet(IBaseWrapper newValue)
        {
            // Submits the unwrapped object, with null clearing the value; no dependent properties
            // are updated.
            SubmitCumulativeChange("Net", newValue == null ? null : newValue.WrappedObject);
            OnPropertyChanged("Net");
        }

        private Common.SmartNumericValue<int> GetOffsetX()
        {
            if (this.DataObjectsInternal == null) return null;

            // The accumulated value is either already a SmartNumericValue<int> or a boxed int.
            var returnValue = (object)GetAccumulatedPropertyValue("OffsetX");
            {
                var convertedValue = returnValue as Common.SmartNumericValue<int>;
                if (convertedValue != null) return convertedValue;
                // A boxed int, such as 100, is unboxed and converted by SmartNumericValue<int>'s
                // conversion from int; a null or non-int value throws.
                return (Common.SmartNumericValue<int>)(int)returnValue;
            }
        }

        private void SetOffsetX(Common.SmartNumericValue<int> newValue)
        {
            SubmitCumulativeChange("OffsetX", newValue);
            UpdateDependentProperties("OffsetX");
            OnPropertyChanged("OffsetX");
        }

        private Common.SmartNumericValue<int> GetOffsetY()
        {
            if (this.DataObjectsInternal == null) return null;

            // Same two-form conversion as GetOffsetX, keyed on OffsetY.
            var returnValue = (object)GetAccumulatedPropertyValue("OffsetY");
            {
                var convertedValue = returnValue as Common.SmartNumericValue<int>;
                if (convertedValue != null) return convertedValue;
                return (Common.SmartNumericValue<int>)(int)returnValue;
            }
        }

        private void SetOffsetY(Common.SmartNumericValue<int> newValue)
        {
            SubmitCumulativeChange("OffsetY", newValue);
            UpdateDependentProperties("OffsetY");
            OnPropertyChanged("OffsetY");
        }

        private bool GetStagger()
        {
            if (this.DataObjectsInternal == null) return false;

            // Unboxing requires a non-null bool.
            bool returnValue = (bool)GetAccumulatedPropertyValue("Stagger");
            return returnValue;
        }

        private void SetStagger(bool newValue)
        {
            SubmitCumulativeChange("Stagger", newValue);
            UpdateDependentProperties("Stagger");
            OnPropertyChanged("Stagger");
        }

        private Common.SmartNumericValue<int> GetGrid()
        {
            if (this.DataObjectsInternal == null) return null;

            // Same two-form conversion as GetOffsetX, keyed on Grid.
            var returnValue = (object)GetAccumulatedPropertyValue("Grid");
            {
                var convertedValue = returnValue as Common.SmartNumericValue<int>;
                if (convertedValue != null) return convertedValue;
                return (Common.SmartNumericValue<int>)(int)returnValue;
            }
        }

        private void SetGrid(Common.SmartNumericValue<int> newValue)
        {
            // Validation runs before submission, so the new grid is compared with the hole size as
            // it stands before this change.
            ValidatePropertyValue("Grid", newValue);
            SubmitCumulativeChange("Grid", newValue);
            UpdateDependentProperties("Grid");
            OnPropertyChanged("Grid");
        }

        private Common.SmartNumericValue<int> GetHoleSize()
        {
            if (this.DataObjectsInternal == null) return null;

            // Same two-form conversion as GetOffsetX, keyed on HoleSize.
            var returnValue = (object)GetAccumulatedPropertyValue("HoleSize");
            {
                var convertedValue = returnValue as Common.SmartNumericValue<int>;
                if (convertedValue != null) return convertedValue;
                return (Common.SmartNumericValue<int>)(int)returnValue;
            }
        }

        private void SetHoleSize(Common.SmartNumericValue<int> newValue)
        {
            // Validated against the Grid value as it stands before this change is submitted.
            ValidatePropertyValue("HoleSize", newValue);
            SubmitCumulativeChange("HoleSize", newValue);
            UpdateDependentProperties("HoleSize");
            OnPropertyChanged("HoleSize");
        }

        private Common.SmartNumericValue<int> GetDefaultViaPadClearance()
        {
            if (this.DataObjectsInternal == null) return null;

            // Same two-form conversion as GetOffsetX, keyed on DefaultViaPadClearance.
            var returnValue = (object)GetAccumulatedPropertyValue("DefaultViaPadClearance");
            {
                var convertedValue = returnValue as Common.SmartNumericValue<int>;
                if (convertedValue != null) return convertedValue;
                return (Common.SmartNumericValue<int>)(int)returnValue;
            }
        }

        private void SetDefaultViaPadClearance(Common.SmartNumericValue<int> newValue)
        {
            SubmitCumulativeChange("DefaultViaPadClearance", newValue);
            UpdateDependentProperties("DefaultViaPadClearance");
            OnPropertyChanged("DefaultViaPadClearance");
        }

        private Common.SmartNumericValue<int> GetPullback()
        {
            if (this.DataObjectsInternal == null) return null;

            // Same two-form conversion as GetOffsetX, keyed on Pullback.
            var returnValue = (object)GetAccumulatedPropertyValue("Pullback");
            {
                var convertedValue = returnValue as Common.SmartNumericValue<int>;
                if (convertedValue != null) return convertedValue;
                return (Common.SmartNumericValue<int>)(int)returnValue;
            }
        }

        private void SetPullback(Common.SmartNumericValue<int> newValue)
        {
            SubmitCumulativeChange("Pullback", newValue);
            UpdateDependentProperties("Pullback");
            OnPropertyChanged("Pullback");
        }

        private bool GetIsConstrainArea()
        {
            if (this.DataObjectsInternal == null) return false;

            // Unboxing requires a non-null bool; a pending change to this value can be dropped by
            // EditArea when area editing reports a change.
            var returnValue = (bool)GetAccumulatedPropertyValue("IsConstrainArea");
            return returnValue;
        }

        private void SetIsConstrainArea(bool newValue)
        {
            // Follows the same submit, update dependents, notify order as the other setters, so
            // listeners see the submitted value.
            SubmitCumulativeChange("IsConstrainArea", newValue);
            UpdateDependentProperties("IsConstrainArea");
            OnPropertyChanged("IsConstrainArea");
        }

        #endregion
    }
}
