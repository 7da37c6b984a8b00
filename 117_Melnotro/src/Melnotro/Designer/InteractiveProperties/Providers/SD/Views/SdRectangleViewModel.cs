/*
 * Exposes a rectangle's position, size, line and fill settings as bindable properties over the
 * data objects held by the generic base view model. Each public getter calls a private Get helper.
 * That helper returns the type's default when no data objects are set, and otherwise unboxes the
 * value the base looks up by a string key. Each setter is guarded by its own suppress flag and
 * calls a Set helper, which writes through the base under the same key and then raises
 * PropertyChanged. The keys are plain strings the compiler does not check, so each must stay equal
 * to the data object's property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    public class SdRectangleViewModel : SdGeometryViewModel<SdRectangleDataObject>
    {
        /// <summary>
        /// One re-entrancy flag per public property. Each is true only while that property's setter
        /// is running its Set helper, and a nested set of the same property during that time is
        /// dropped.
        /// </summary>
        private bool supressStartPointX = false;
        private bool supressStartPointY = false;
        private bool supressWidth = false;
        private bool supressHeight = false;
        private bool supressLineStyle = false;
        private bool supressFillStyle = false;
        private bool supressLineColor = false;
        private bool supressThicknessPresetId = false;
        private bool supressDashPatternPresetId = false;

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            // Reports the concrete data object type this view model handles.
            get { return typeof(SdRectangleDataObject); }
        }

        [ViewGeneratorIgnore]
        public IEnumerable<SdRectangleDataObject> DataObjects
        {
            // Casts each stored item to SdRectangleDataObject lazily as the sequence is
            // enumerated, so an item of another type fails only when it is reached. Yields null,
            // not an empty sequence, when nothing is stored.
            get { return base.DataObjectsInternal?.Cast<SdRectangleDataObject>(); }
            set
            {
                // Assigning the value already stored is a no-op and raises no notification; a
                // different collection instance replaces the store and notifies, even if its
                // contents are equal.
                if (base.DataObjectsInternal == value) return;

                base.DataObjectsInternal = value;

                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "Rectangle"; }
        }

        #region Properties

        #region StartPointX
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double StartPointX
        {
            get => GetStartPointX();
            set
            {
                // If this setter is re-entered while still running, for example from a handler of
                // the change notification it raises, the inner call returns here instead of
                // recursing. Every property below repeats this pattern.
                if (supressStartPointX) return;
                try
                {
                    supressStartPointX = true;
                    SetStartPointX(value);
                }
                finally
                {
                    // Resetting in finally keeps the flag from staying true when SetStartPointX
                    // throws; otherwise every later set of StartPointX would be silently ignored.
                    supressStartPointX = false;
                }
            }
        }
        #endregion
        #region StartPointY
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double StartPointY
        {
            get => GetStartPointY();
            set
            {
                if (supressStartPointY) return;
                try
                {
                    supressStartPointY = true;
                    SetStartPointY(value);
                }
                finally
                {
                    supressStartPointY = false;
                }
            }
        }
        #endregion
        #region Width
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double Width
        {
            get => GetWidth();
            set
            {
                if (supressWidth) return;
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
        #endregion
        #region Height
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double Height
        {
            get => GetHeight();
            set
            {
                if (supressHeight) return;
                try
                {
                    supressHeight = true;
                    SetHeight(value);
                }
                finally
                {
                    supressHeight = false;
                }
            }
        }
        #endregion
        #region LineStyle
        [DisplayName("LineStyle")]
        public Rt_SystemDesign.LineStyle LineStyle
        {
            get => GetLineStyle();
            set
            {
                if (supressLineStyle) return;
                try
                {
                    supressLineStyle = true;
                    SetLineStyle(value);
                }
                finally
                {
                    supressLineStyle = false;
                }
            }
        }
        #endregion
        #region FillStyle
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
        [DisplayName("ThicknessPresetId")]
        public object ThicknessPresetId
        {
            // Typed as object, so this view model applies no cast or check to the preset value;
            // null passes through as well.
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

        #region StartPointX
        private double GetStartPointX()
        {
            // Returns 0.0 when no data objects are set. Otherwise the unboxing cast needs the base
            // to return a boxed double exactly; a boxed int or float throws InvalidCastException.
            if (base.DataObjectsInternal == null) return default(double);
            return (double)this.GetDataObjectPropertyValue("StartPointX");
        }

        /// <summary>
        /// Writes first and notifies after, so a listener that reads StartPointX on the event gets
        /// the new value through GetStartPointX.
        /// </summary>
        private void SetStartPointX(double newValue)
        {
            // The key string must match the data object's property name. nameof covers only the
            // notification, so renaming either side is not caught at compile time.
            this.SetDataObjectPropertyValue("StartPointX", newValue);
            OnPropertyChanged(nameof(StartPointX));
        }

        #endregion

        #region StartPointY
        private double GetStartPointY()
        {
            if (base.DataObjectsInternal == null) return default(double);
            return (double)this.GetDataObjectPropertyValue("StartPointY");
        }

        private void SetStartPointY(double newValue)
        {
            this.SetDataObjectPropertyValue("StartPointY", newValue);
            OnPropertyChanged(nameof(StartPointY));
        }

        #endregion

        #region Width
        private double GetWidth()
        {
            if (base.DataObjectsInternal == null) return default(double);
            // Same rule as for StartPointX: the stored value must be a boxed double for the
            // unboxing cast to succeed.
            return (double)this.GetDataObjectPropertyValue("Width");
        }

        private void SetWidth(double newValue)
        {
            this.SetDataObjectPropertyValue("Width", newValue);
            OnPropertyChanged(nameof(Width));
        }

        #endregion

        #region Height
        private double GetHeight()
        {
            if (base.DataObjectsInternal == null) return default(double);
            return (double)this.GetDataObjectPropertyValue("Height");
        }

        private void SetHeight(double newValue)
        {
            this.SetDataObjectPropertyValue("Height", newValue);
            OnPropertyChanged(nameof(Height));
        }

        #endregion

        #region LineStyle
        private Rt_SystemDesign.LineStyle GetLineStyle()
        {
            // default of the enum is the value 0, whether or not LineStyle defines a member for
            // it. The later unboxing cast succeeds only if the base returns a boxed LineStyle.
            if (base.DataObjectsInternal == null) return default(Rt_SystemDesign.LineStyle);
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
            // As with LineStyle, 0 stands in when nothing is loaded, and the stored value must be
            // a boxed FillStyle.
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
            // The unboxing cast needs a boxed uint exactly; a boxed int holding the same color
            // bits would throw InvalidCastException.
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
            // The object-typed presets fall back to null rather than a value-type default when no
            // data objects are set.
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
            // Same write-then-notify order as the other Set helpers; the key string and the nameof
            // target must stay paired.
            this.SetDataObjectPropertyValue("DashPatternPresetId", newValue);
            OnPropertyChanged(nameof(DashPatternPresetId));
        }

        #endregion

        #endregion
    }
}
