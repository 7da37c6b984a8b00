/*
 * Shows the circle data objects held by this view model in the property panel: center point,
 * radius, line and fill styles, line color, and thickness and dash presets. Reads go through
 * private getters that return 0, default or null when no data objects are set, and otherwise unbox
 * the value the base class reads by name. Writes set the named data-object value, then raise
 * PropertyChanged with the matching name. Each property has its own flag so a repeated write to it
 * during its own update is dropped.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

using Rt_SystemDesign;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    /// <summary>
    /// The literal names passed to the base accessors and to OnPropertyChanged must stay equal to
    /// the public property names for bindings to refresh.
    /// </summary>
    public class SdCircleViewModel : SdGeometryViewModel<SdCircleDataObject>
    {
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdCircleDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SdCircleDataObject> DataObjects
        {
            // A non-SdCircleDataObject element fails only once enumeration reaches it, because
            // Cast runs lazily.
            get => DataObjectsInternal?.Cast<SdCircleDataObject>();
            set
            {
                // A reference check means reassigning the same instance raises no event, while a
                // fresh copy of the same items does.
                if (ReferenceEquals(DataObjectsInternal, value))
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Circle";

        /// <summary>
        /// Coordinates and radius go through the registered unit converter, so "12,5mm" typed by
        /// the user arrives here as 12.5.
        /// </summary>
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double CenterPointX
        {
            get => GetCenterPointX();
            set
            {
                // The flag turns a nested call into a no-op, for example one made by a handler of
                // the change notification raised during SetCenterPointX.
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
                    // The finally block clears the flag even if the write throws, so the property
                    // remains editable afterwards.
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

        /// <summary>
        /// Circles expose FillStyle in addition to the line settings, since a closed shape can be
        /// filled.
        /// </summary>
        [DisplayName("FillStyle")]
        public FillStyle FillStyle
        {
            get => GetFillStyle();
            set{
                if (supressFillStyle)
                {
                    return;
                }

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
        /// An untyped preset id; null covers both an empty selection and a stored null.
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
        /// The fallback 0 covers the case where the data objects are null. The unboxing cast
        /// afterwards requires the stored value to be exactly a double.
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
        /// Storing before notifying makes the new value visible to any listener that reads
        /// CenterPointX in response.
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
        /// Gives default(FillStyle) while nothing is selected. Otherwise it unboxes a value that
        /// must be a FillStyle.
        /// </summary>
        private FillStyle GetFillStyle()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }

            return (FillStyle)GetDataObjectPropertyValue("FillStyle");
        }
        private void SetFillStyle(FillStyle newValue)
        {
            SetDataObjectPropertyValue("FillStyle", newValue);
            OnPropertyChanged("FillStyle");
        }
        /// <summary>
        /// The stored color must be a boxed uint for the unboxing cast to succeed.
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
        /// Passed back uncast, so the panel gets whatever object the data object holds.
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
        /// Separate flags per property let a write to Radius proceed even while a CenterPointX
        /// write is in progress.
        /// </summary>
        private bool supressCenterPointX;
        private bool supressCenterPointY;
        private bool supressRadius;
        private bool supressLineStyle;
        private bool supressFillStyle;
        private bool supressLineColor;
        private bool supressThicknessPresetId;
        private bool supressDashPatternPresetId;
    }
}
