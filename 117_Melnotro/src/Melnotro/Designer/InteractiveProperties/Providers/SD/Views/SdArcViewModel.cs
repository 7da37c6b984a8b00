/*
 * Shows the arc data objects held by this view model in the property panel: center point, radius,
 * start and end angles, line style, line color, and thickness and dash presets. Each public
 * property reads through a private getter that returns 0, default or null when no data objects are
 * set. Otherwise the getter casts the value the base class reads by property name. Each setter
 * writes by name and then raises PropertyChanged. A per-property flag makes the setter ignore a
 * second call for the same property while its write is still in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_SystemDesign;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    /// <summary>
    /// Every string passed to OnPropertyChanged here must equal its public property's name, or
    /// bindings on that property will not refresh after an edit.
    /// </summary>
    public class SdArcViewModel : SdGeometryViewModel<SdArcDataObject>
    {
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdArcDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SdArcDataObject> DataObjects
        {
            // Cast is lazy, so an element that is not an SdArcDataObject throws
            // InvalidCastException only when the sequence is enumerated, not here.
            get => DataObjectsInternal?.Cast<SdArcDataObject>();
            set
            {
                // Assigning the same collection instance skips both the store and the
                // notification. A different instance with identical contents still notifies.
                if (ReferenceEquals(DataObjectsInternal, value))
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Arc";

        /// <summary>
        /// The key resolves through the provider's converter registry, which adds the unit suffix
        /// for display and strips it again on edit.
        /// </summary>
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double CenterPointX
        {
            get => GetCenterPointX();
            set
            {
                // While this flag is set, a nested assignment to CenterPointX, for example one
                // triggered by the PropertyChanged raised inside the write, returns at once
                // instead of writing again.
                if (supressCenterPointX)
                {
                    return;
                }

                try
                {
                    supressCenterPointX = true;
                    SetCenterPointX(value);
                }
                finally
                {
                    // Clearing the flag in finally means an exception thrown by the write does not
                    // leave the flag stuck, which would make every later edit do nothing.
                    supressCenterPointX = false;
                }
            }
        }

        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double CenterPointY
        {
            get => GetCenterPointY();
            set{
                if (supressCenterPointY)
                {
                    return;
                }

                try
                {
                    supressCenterPointY = true;
                    SetCenterPointY(value);
                }
                finally
                {
                    supressCenterPointY = false;
                }
            }
        }

        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double Radius
        {
            get => GetRadius();
            set{
                if (supressRadius)
                {
                    return;
                }

                try
                {
                    supressRadius = true;
                    SetRadius(value);
                }
                finally
                {
                    supressRadius = false;
                }
            }
        }

        /// <summary>
        /// Angles have no unit converter, so they are shown and edited as plain numbers.
        /// </summary>
        [DisplayName("StartAngle")]
        public double StartAngle
        {
            get => GetStartAngle();
            set{
                if (supressStartAngle)
                {
                    return;
                }

                try
                {
                    supressStartAngle = true;
                    SetStartAngle(value);
                }
                finally
                {
                    supressStartAngle = false;
                }
            }
        }

        [DisplayName("EndAngle")]
        public double EndAngle
        {
            get => GetEndAngle();
            set{
                if (supressEndAngle)
                {
                    return;
                }

                try
                {
                    supressEndAngle = true;
                    SetEndAngle(value);
                }
                finally
                {
                    supressEndAngle = false;
                }
            }
        }

        [DisplayName("LineStyle")]
        public LineStyle LineStyle
        {
            get => GetLineStyle();
            set{
                if (supressLineStyle)
                {
                    return;
                }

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

        [DisplayName("LineColor")]
        public uint LineColor
        {
            get => GetLineColor();
            set{
                if (supressLineColor)
                {
                    return;
                }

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

        /// <summary>
        /// Preset ids stay untyped objects. Null here means no data objects are set, or the
        /// underlying value is null.
        /// </summary>
        [DisplayName("ThicknessPresetId")]
        public object? ThicknessPresetId
        {
            get => GetThicknessPresetId();
            set{
                if (supressThicknessPresetId)
                {
                    return;
                }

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

        [DisplayName("DashPatternPresetId")]
        public object? DashPatternPresetId
        {
            get => GetDashPatternPresetId();
            set{
                if (supressDashPatternPresetId)
                {
                    return;
                }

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

        /// <summary>
        /// With no data objects the panel shows 0 instead of failing. The later cast unboxes, so it
        /// needs the stored value to be a boxed double; a boxed int or float would throw.
        /// </summary>
        private double GetCenterPointX()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (double)GetDataObjectPropertyValue("CenterPointX");
        }
        /// <summary>
        /// The value is written before the notification so that handlers reading CenterPointX
        /// during the event already see the new value.
        /// </summary>
        private void SetCenterPointX(double newValue)
        {
            SetDataObjectPropertyValue("CenterPointX", newValue);
            OnPropertyChanged("CenterPointX");
        }
        private double GetCenterPointY()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (double)GetDataObjectPropertyValue("CenterPointY");
        }
        private void SetCenterPointY(double newValue)
        {
            SetDataObjectPropertyValue("CenterPointY", newValue);
            OnPropertyChanged("CenterPointY");
        }
        private double GetRadius()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (double)GetDataObjectPropertyValue("Radius");
        }
        private void SetRadius(double newValue)
        {
            SetDataObjectPropertyValue("Radius", newValue);
            OnPropertyChanged("Radius");
        }
        private double GetStartAngle()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (double)GetDataObjectPropertyValue("StartAngle");
        }
        private void SetStartAngle(double newValue)
        {
            SetDataObjectPropertyValue("StartAngle", newValue);
            OnPropertyChanged("StartAngle");
        }
        private double GetEndAngle()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (double)GetDataObjectPropertyValue("EndAngle");
        }
        private void SetEndAngle(double newValue)
        {
            SetDataObjectPropertyValue("EndAngle", newValue);
            OnPropertyChanged("EndAngle");
        }
        /// <summary>
        /// Returns default(LineStyle) when nothing is selected. Otherwise the stored value must be
        /// boxed as exactly LineStyle for the cast to work.
        /// </summary>
        private LineStyle GetLineStyle()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }

            return (LineStyle)GetDataObjectPropertyValue("LineStyle");
        }
        private void SetLineStyle(LineStyle newValue)
        {
            SetDataObjectPropertyValue("LineStyle", newValue);
            OnPropertyChanged("LineStyle");
        }
        /// <summary>
        /// A boxed uint is required here. The empty-selection value is 0.
        /// </summary>
        private uint GetLineColor()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (uint)GetDataObjectPropertyValue("LineColor");
        }
        private void SetLineColor(uint newValue)
        {
            SetDataObjectPropertyValue("LineColor", newValue);
            OnPropertyChanged("LineColor");
        }
        /// <summary>
        /// Returned without a cast, so any value type passes through unchanged.
        /// </summary>
        private object? GetThicknessPresetId()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return GetDataObjectPropertyValue("ThicknessPresetId");
        }
        private void SetThicknessPresetId(object? newValue)
        {
            SetDataObjectPropertyValue("ThicknessPresetId", newValue);
            OnPropertyChanged("ThicknessPresetId");
        }
        private object? GetDashPatternPresetId()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return GetDataObjectPropertyValue("DashPatternPresetId");
        }
        private void SetDashPatternPresetId(object? newValue)
        {
            SetDataObjectPropertyValue("DashPatternPresetId", newValue);
            OnPropertyChanged("DashPatternPresetId");
        }

        /// <summary>
        /// Each flag is true only while its own setter runs. Because the flags are independent, a
        /// write to one property never blocks a write to another.
        /// </summary>
        private bool supressCenterPointX;
        private bool supressCenterPointY;
        private bool supressRadius;
        private bool supressStartAngle;
        private bool supressEndAngle;
        private bool supressLineStyle;
        private bool supressLineColor;
        private bool supressThicknessPresetId;
        private bool supressDashPatternPresetId;
    }
}
