using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager.Module.IppIntegration.Adapters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views
{
    /// <summary>
    /// Property-panel view model for a drill span. Besides name, layers and symmetry, it merges the
    /// span's own validation result into the panel's error reporting.
    /// </summary>
    public class Lsm2DrillSpanViewModel : BaseLayerStackViewModel
    {
        /// <summary>
        /// Per-property re-entry guards, one for each editable property. A nested write to the same
        /// property while its write is running is silently dropped.
        /// </summary>
        private bool supressName;
        private bool supressStartLayerId;
        private bool supressStopLayerId;
        private bool supressIsSymmetric;
        private bool supressCanBeSymmetric;
        private bool supressCanNotBeSymmetricReason;

        [ViewGeneratorIgnore]
        public override string Title => "Layer Stack Manager";

        [ViewGeneratorIgnore]
        public override bool NeedsDisplayObjectCount => false;

        /// <summary>
        /// A missing validation result counts as no errors. Only an attached result that reports
        /// errors adds to the base state.
        /// </summary>
        public override bool HasErrors => base.HasErrors || DrillSpanValidationResults?.HasErrors == true;

        /// <summary>
        /// Returns the base errors followed by the drill span errors for the same property name.
        /// OfType&lt;object&gt; turns each non-generic sequence into one that can be concatenated.
        /// </summary>
        protected override IEnumerable GetErrorsImpl(string? propertyName)
        {
            // Both sequences are read lazily. Errors are gathered when the caller enumerates them,
            // not when this method is called.
            return base.GetErrorsImpl(propertyName).OfType<object>()
                .Concat(GetErrorsImpl(DrillSpanValidationResults, propertyName).OfType<object>());
        }

        /// <summary>
        /// A fresh list on every call. Drill spans use the common behavior, not the board behavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type>() { typeof(LsmCommonBehavior) };

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(LsmDrillSpanDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<LsmDrillSpanDataObject>? DataObjects
        {
            // A lazy cast. A wrongly typed element throws only on enumeration.
            get => DataObjectsInternal?.Cast<LsmDrillSpanDataObject>();
            set
            {
                // Reference comparison. Reassigning the same instance skips both the store and the
                // notification.
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Layer Stack Manager";
        /// <summary> True when drill span is selected. </summary>
        /// <remarks> IsDrillSpanSelected </remarks>
        public bool IsDrillSpanSelected => GetIsDrillSpanSelected();
        /// <summary> Name of drill pattern span. </summary>
        /// <remarks> Name </remarks>
        public string Name {
            get => GetName();
            set 
            {
                // A nested write to Name during SetName is discarded. The value set first stands.
                if (!supressName)
                {
                    try
                    {
                        // Raised before the store write, because that write and the notification
                        // can re-enter this setter.
                        supressName = true;
                        SetName(value);
                    }
                    finally
                    {
                        // Cleared in finally, so a failing store write does not leave Name
                        // ignoring later edits.
                        supressName = false;
                    }
                }
            }
        }
        /// <summary> Start layer reference of drill span. Can be null. </summary>
        /// <remarks> StartLayerId </remarks>
        public Guid? StartLayerId {
            // Null means either that nothing is attached or that no start layer is set.
            get => GetStartLayerId();
            set 
            {
                if (!supressStartLayerId)
                {
                    try
                    {
                        supressStartLayerId = true;
                        SetStartLayerId(value);
                    }
                    finally
                    {
                        supressStartLayerId = false;
                    }
                }
            }
        }
        /// <summary> Stop layer reference of drill span. Can be null. </summary>
        /// <remarks> StopLayerId </remarks>
        public Guid? StopLayerId {
            // Null means either that nothing is attached or that no stop layer is set. This class
            // does not check it against the start layer, and any ordering rule must come from the
            // validation result.
            get => GetStopLayerId();
            set 
            {
                if (!supressStopLayerId)
                {
                    try
                    {
                        supressStopLayerId = true;
                        SetStopLayerId(value);
                    }
                    finally
                    {
                        supressStopLayerId = false;
                    }
                }
            }
        }
        /// <summary> True when span is symmetric. </summary>
        /// <remarks> IsSymmetric </remarks>
        public bool IsSymmetric {
            // False when nothing is attached. Setting it here does not consult CanBeSymmetric.
            get => GetIsSymmetric();
            set 
            {
                if (!supressIsSymmetric)
                {
                    try
                    {
                        supressIsSymmetric = true;
                        SetIsSymmetric(value);
                    }
                    finally
                    {
                        supressIsSymmetric = false;
                    }
                }
            }
        }
        /// <summary> True when span can be symmetric. </summary>
        /// <remarks> CanBeSymmetric </remarks>
        public bool CanBeSymmetric {
            // Writable here as well as readable, so the panel can push this flag back to the
            // store.
            get => GetCanBeSymmetric();
            set 
            {
                if (!supressCanBeSymmetric)
                {
                    try
                    {
                        supressCanBeSymmetric = true;
                        SetCanBeSymmetric(value);
                    }
                    finally
                    {
                        supressCanBeSymmetric = false;
                    }
                }
            }
        }
        /// <summary> String explaining why span cannot be symmetric. </summary>
        /// <remarks> Can be empty if symmetric. </remarks>
        public string? CanNotBeSymmetricReason {
            // Null when nothing is attached. When the span can be symmetric, it may hold an empty
            // string instead.
            get => GetCanNotBeSymmetricReason();
            set 
            {
                if (!supressCanNotBeSymmetricReason)
                {
                    try
                    {
                        supressCanNotBeSymmetricReason = true;
                        SetCanNotBeSymmetricReason(value);
                    }
                    finally
                    {
                        supressCanNotBeSymmetricReason = false;
                    }
                }
            }
        }
        /// <summary> Validation result of drill span. </summary>
        /// <remarks> DrillSpanValidationResults </remarks>
        public IValidationResult? DrillSpanValidationResults => GetDrillSpanValidationResults();
        /// <summary> List of available layers for start/stop. Can be empty. </summary>
        /// <remarks> Used by combobox for start/stop layer. </remarks>
        public ConductiveLayerItem[] AvailableDrillSpanStartStopLayers => GetAvailableDrillSpanStartStopLayers();
        #region LsmDrillSpanDataObject specific members.
        /// <summary> True when drill span is selected. </summary>
        /// <remarks> IsDrillSpanSelected </remarks>
        private bool GetIsDrillSpanSelected()
        {
            if (DataObjectsInternal == null) return default(bool);
            // A stored null throws NullReferenceException on unboxing. The store must supply a
            // bool.
            return (bool)this.GetDataObjectPropertyValue("IsDrillSpanSelected");
        }
        /// <summary> Name of drill pattern span. </summary>
        /// <remarks> Name </remarks>
        private string? GetName()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string?)this.GetDataObjectPropertyValue("Name");
        }
        private void SetName(string? newValue)
        {
            // The key must match the data object's property name exactly, because a string key is
            // not checked at compile time.
            this.SetDataObjectPropertyValue("Name", newValue);
            // Notification follows the store write, so re-reads see the new name.
            OnPropertyChanged("Name");
        }
        /// <summary> Start layer reference of drill span. Can be null. </summary>
        /// <remarks> StartLayerId </remarks>
        private Guid? GetStartLayerId()
        {
            if (DataObjectsInternal == null) return default(Guid?);
            // The nullable cast lets a stored null through. Any other type throws
            // InvalidCastException.
            return (Guid?)this.GetDataObjectPropertyValue("StartLayerId");
        }
        private void SetStartLayerId(Guid? newValue)
        {
            this.SetDataObjectPropertyValue("StartLayerId", newValue);
            OnPropertyChanged("StartLayerId");
        }
        /// <summary> Stop layer reference of drill span. Can be null. </summary>
        /// <remarks> StopLayerId </remarks>
        private Guid? GetStopLayerId()
        {
            if (DataObjectsInternal == null) return default(Guid?);
            return (Guid?)this.GetDataObjectPropertyValue("StopLayerId");
        }
        private void SetStopLayerId(Guid? newValue)
        {
            this.SetDataObjectPropertyValue("StopLayerId", newValue);
            OnPropertyChanged("StopLayerId");
        }
        /// <summary> True when span is symmetric. </summary>
        /// <remarks> IsSymmetric </remarks>
        private bool GetIsSymmetric()
        {
            if (DataObjectsInternal == null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("IsSymmetric");
        }
        private void SetIsSymmetric(bool newValue)
        {
            // Only IsSymmetric is notified. CanBeSymmetric, the reason text and the validation
            // result refresh only if notified elsewhere.
            this.SetDataObjectPropertyValue("IsSymmetric", newValue);
            OnPropertyChanged("IsSymmetric");
        }
        /// <summary> True when span can be symmetric. </summary>
        /// <remarks> CanBeSymmetric </remarks>
        private bool GetCanBeSymmetric()
        {
            if (DataObjectsInternal == null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("CanBeSymmetric");
        }
        private void SetCanBeSymmetric(bool newValue)
        {
            this.SetDataObjectPropertyValue("CanBeSymmetric", newValue);
            OnPropertyChanged("CanBeSymmetric");
        }
        /// <summary> String explaining why span cannot be symmetric. </summary>
        /// <remarks> Can be empty if symmetric. </remarks>
        private string? GetCanNotBeSymmetricReason()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string?)this.GetDataObjectPropertyValue("CanNotBeSymmetricReason");
        }
        private void SetCanNotBeSymmetricReason(string? newValue)
        {
            this.SetDataObjectPropertyValue("CanNotBeSymmetricReason", newValue);
            OnPropertyChanged("CanNotBeSymmetricReason");
        }
        /// <summary> Validation result of drill span. </summary>
        /// <remarks> DrillSpanValidationResults </remarks>
        private IValidationResult? GetDrillSpanValidationResults()
        {
            if (DataObjectsInternal == null) return default(IValidationResult);
            // The store must return an IValidationResult or null. Any other type throws
            // InvalidCastException.
            return (IValidationResult?)this.GetDataObjectPropertyValue("DrillSpanValidationResults");
        }
        /// <summary> List of available layers for start/stop. Can be empty. </summary>
        /// <remarks> Used by combobox for start/stop layer. </remarks>
        private ConductiveLayerItem[]? GetAvailableDrillSpanStartStopLayers()
        {
            if (DataObjectsInternal == null) return default(ConductiveLayerItem[]);
            // The array must have exactly the element type ConductiveLayerItem, or be null.
            return (ConductiveLayerItem[]?)this.GetDataObjectPropertyValue("AvailableDrillSpanStartStopLayers");
        }
        #endregion

    }
}
