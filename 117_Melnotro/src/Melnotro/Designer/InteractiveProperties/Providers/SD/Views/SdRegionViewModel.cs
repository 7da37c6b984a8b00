/*
 * Exposes a region's segments and its line and fill settings as bindable properties over the data
 * objects held by the generic base view model. Segments is a wrapper collection built on first
 * access and cached until OnReload drops it. CurrentSegment holds the selected wrapper, which the
 * add and remove commands pass to the first data object only. Style properties follow the
 * rectangle view model's pattern: a per-property suppress flag around a Set helper that writes by
 * string key and notifies, and a Get helper that returns a default when no data objects are set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    public class SdRegionViewModel : SdGeometryViewModel<SdRegionDataObject>
    {
        /// <summary>
        /// Cache behind Segments; null means the next read of Segments builds a new collection from
        /// the base.
        /// </summary>
        private ViewModelWrapperCollection<SdRegionSegmentWrapper> vertices;

        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SdRegionSegmentWrapper> Segments
        {
            get
            {
                // Builds the wrapper collection from the base under the key "Segments" only once;
                // later reads return the same instance until OnReload clears the field.
                return vertices ?? (vertices = this.GetWrapperCollection<SdRegionSegmentWrapper>(nameof(Segments)));
            }
        }

        protected override void OnReload()
        {
            // Clearing the cache first makes the next line build a fresh collection from the
            // reloaded data and notify on it; without this, the old wrappers would keep being
            // returned. The base reload runs only after the segments are refreshed.
            vertices = null;
            Segments.NotifyPropertiesChanged();
            base.OnReload();
        }

        private ICommand addRegionSegmentCommand;

        /// <summary>
        /// Selected segment wrapper; it is the argument of both commands and the condition for
        /// removal.
        /// </summary>
        private SdRegionSegmentWrapper currentSegment;

        public SdRegionSegmentWrapper CurrentSegment
        {
            get { return currentSegment; }
            set
            {
                // No equality check, so assigning the same wrapper again still raises
                // PropertyChanged.
                currentSegment = value;
                OnPropertyChanged(nameof(CurrentSegment));
            }
        }

        public ICommand AddRegionSegmentCommand
        {
            get
            {
                // Created on first read and cached, so every later read returns the same command
                // instance.
                return addRegionSegmentCommand ?? (addRegionSegmentCommand = new RelayCommand(AddRegionSegment, CanAddRegionSegment, nameof(AddRegionSegmentCommand), this));
            }
        }

        public SdRegionDataObject FirstItem
        {
            // Null when no data objects are set or the sequence is empty. With several objects,
            // the commands use only the first.
            get { return DataObjects?.FirstOrDefault(); }
        }

        private bool CanAddRegionSegment(object obj)
        {
            // Adding is always allowed, even when CurrentSegment is null; the value is passed on
            // as is.
            return true;
        }

        private void AddRegionSegment(object obj)
        {
            // Acts on the first data object only, and the call is skipped when there is none.
            FirstItem?.AddRegionSegment(CurrentSegment);
        }

        private ICommand removeRegionSegmentCommand;

        public ICommand RemoveRegionSegmentCommand
        {
            get
            {
                return removeRegionSegmentCommand ?? (removeRegionSegmentCommand = new RelayCommand(RemoveRegionSegment, CanRemoveRegionSegment, nameof(RemoveRegionSegmentCommand), this));
            }
        }

        private bool CanRemoveRegionSegment(object obj)
        {
            // Removal is offered only while a segment is selected.
            return CurrentSegment != null;
        }

        private void RemoveRegionSegment(object obj)
        {
            // Removes from the first data object only; with no data objects the call is skipped.
            FirstItem?.RemoveRegionSegment(CurrentSegment);
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(SdRegionDataObject); }
        }

        [ViewGeneratorIgnore]
        public IEnumerable<SdRegionDataObject> DataObjects
        {
            // Casts each item to SdRegionDataObject lazily during enumeration, and yields null
            // rather than an empty sequence when nothing is stored.
            get { return base.DataObjectsInternal?.Cast<SdRegionDataObject>(); }
            set
            {
                // Assigning the value already stored is a no-op and raises no change notification.
                if (base.DataObjectsInternal == value) return;

                base.DataObjectsInternal = value;

                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "Region"; }
        }

        #region Properties

        #region LineStyle
        /// <summary>
        /// True only while the LineStyle setter runs, so a nested set of LineStyle returns at once.
        /// Each style property below has its own flag.
        /// </summary>
        private bool supressLineStyle = false;

        [DisplayName("LineStyle")]
        public Rt_SystemDesign.LineStyle LineStyle
        {
            get => GetLineStyle();
            set
            {
                // Re-entrant sets of LineStyle made during SetLineStyle, for example from a change
                // handler, are dropped here instead of recursing.
                if (supressLineStyle) return;
                try
                {
                    supressLineStyle = true;
                    SetLineStyle(value);
                }
                finally
                {
                    // Reset in finally so an exception from SetLineStyle does not leave later sets
                    // of LineStyle ignored.
                    supressLineStyle = false;
                }
            }
        }
        #endregion
        #region FillStyle
        private bool supressFillStyle = false;

        [DisplayName("FillStyle")]
        public Rt_SystemDesign.FillStyle FillStyle
        {
            get => GetFillStyle();
            set
            {
                if (supressFillStyle) return;
                try
                {
                    supressFillStyle = true;
                    SetFillStyle(value);
                }
                finally
                {
                    supressFillStyle = false;
                }
            }
        }
        #endregion
        #region LineColor
        private bool supressLineColor = false;

        [DisplayName("LineColor")]
        public uint LineColor
        {
            get => GetLineColor();
            set
            {
                if (supressLineColor) return;
                try
                {
                    supressLineColor = true;
                    SetLineColor(value);
                }
                finally
                {
                    supressLineColor = false;
                }
            }
        }
        #endregion
        #region ThicknessPresetId
        private bool supressThicknessPresetId = false;

        [DisplayName("ThicknessPresetId")]
        public object ThicknessPresetId
        {
            // Object-typed, so the preset value passes through this view model without a cast.
            get => GetThicknessPresetId();
            set
            {
                if (supressThicknessPresetId) return;
                try
                {
                    supressThicknessPresetId = true;
                    SetThicknessPresetId(value);
                }
                finally
                {
                    supressThicknessPresetId = false;
                }
            }
        }
        #endregion
        #region DashPatternPresetId
        private bool supressDashPatternPresetId = false;

        [DisplayName("DashPatternPresetId")]
        public object DashPatternPresetId
        {
            get => GetDashPatternPresetId();
            set
            {
                if (supressDashPatternPresetId) return;
                try
                {
                    supressDashPatternPresetId = true;
                    SetDashPatternPresetId(value);
                }
                finally
                {
                    supressDashPatternPresetId = false;
                }
            }
        }
        #endregion
        #endregion

        #region Helper Methods

        #region LineStyle
        private Rt_SystemDesign.LineStyle GetLineStyle()
        {
            if (base.DataObjectsInternal == null) return default(Rt_SystemDesign.LineStyle);
            // Returns the enum's zero value when nothing is loaded. The unboxing cast needs the
            // base to return a boxed LineStyle exactly.
            return (Rt_SystemDesign.LineStyle)this.GetDataObjectPropertyValue("LineStyle");
        }

        private void SetLineStyle(Rt_SystemDesign.LineStyle newValue)
        {
            this.SetDataObjectPropertyValue("LineStyle", newValue);
            OnPropertyChanged(nameof(LineStyle));
        }

        #endregion

        #region FillStyle
        private Rt_SystemDesign.FillStyle GetFillStyle()
        {
            if (base.DataObjectsInternal == null) return default(Rt_SystemDesign.FillStyle);
            return (Rt_SystemDesign.FillStyle)this.GetDataObjectPropertyValue("FillStyle");
        }

        private void SetFillStyle(Rt_SystemDesign.FillStyle newValue)
        {
            this.SetDataObjectPropertyValue("FillStyle", newValue);
            OnPropertyChanged(nameof(FillStyle));
        }

        #endregion

        #region LineColor
        private uint GetLineColor()
        {
            if (base.DataObjectsInternal == null) return default(uint);
            // The unboxing cast needs a boxed uint exactly; any other boxed integer type throws
            // InvalidCastException.
            return (uint)this.GetDataObjectPropertyValue("LineColor");
        }

        private void SetLineColor(uint newValue)
        {
            this.SetDataObjectPropertyValue("LineColor", newValue);
            OnPropertyChanged(nameof(LineColor));
        }

        #endregion

        #region ThicknessPresetId
        private object GetThicknessPresetId()
        {
            // The object-typed presets fall back to null when no data objects are set.
            if (base.DataObjectsInternal == null) return null;
            return this.GetDataObjectPropertyValue("ThicknessPresetId");
        }

        private void SetThicknessPresetId(object newValue)
        {
            this.SetDataObjectPropertyValue("ThicknessPresetId", newValue);
            OnPropertyChanged(nameof(ThicknessPresetId));
        }

        #endregion

        #region DashPatternPresetId
        private object GetDashPatternPresetId()
        {
            if (base.DataObjectsInternal == null) return null;
            return this.GetDataObjectPropertyValue("DashPatternPresetId");
        }

        private void SetDashPatternPresetId(object newValue)
        {
            // Writes under the string key before notifying; the key must match the data object's
            // property name, which the compiler does not check.
            this.SetDataObjectPropertyValue("DashPatternPresetId", newValue);
            OnPropertyChanged(nameof(DashPatternPresetId));
        }

        #endregion

        #endregion
    }
}
