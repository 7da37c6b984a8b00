/*
 * Exposes a line's end points and styling to the property editor for the line data objects held by
 * the base view model. Each public property hands off to a private Get/Set pair. A getter returns
 * the type's default while no data objects are loaded; otherwise it reads the value by property
 * name through the base class's GetDataObjectPropertyValue and casts it. A setter writes by the
 * same name through SetDataObjectPropertyValue, then raises PropertyChanged, and its own guard
 * flag blocks re-entry. The string names must match the data object's property names, because
 * nothing checks them at compile time.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_SystemDesign;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    /// <summary>
    /// ViewModel for SysD Line objects 
    /// </summary>
    public class SdLineViewModel : SdGeometryViewModel<SdLineDataObject>
    {
        /// <summary>
        /// Matches the SdLineDataObject generic argument given to the base class.
        /// </summary>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdLineDataObject);

        /// <summary>
        /// Typed view over the base's untyped DataObjectsInternal store.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SdLineDataObject> DataObjects
        {
            get
            {
                // Cast is lazy, so a null store gives null here. An element that is not an
                // SdLineDataObject throws InvalidCastException only when the sequence is
                // enumerated, not when this getter runs.
                return DataObjectsInternal?.Cast<SdLineDataObject>();
            }
            set
            {
                // Assigning the value already held returns early, so no redundant DataObjects
                // notification is raised.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;

                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "Line";
            }
        }

        /// <summary>
        /// Re-entrancy guard for StartPointX, true only while this setter's own SetStartPointX call
        /// is running.
        /// </summary>
        private bool supressStartPointX;
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double StartPointX
        {
            get
            {
                return GetStartPointX();
            }
            set
            {
                // An assignment that arrives during that call is dropped instead of recursing. One
                // example is a handler of the StartPointX notification writing the value back.
                if (!supressStartPointX)
                {
                    try
                    {
                        supressStartPointX = true;
                        SetStartPointX(value);
                    }
                    finally
                    {
                        // Cleared in finally so that an exception from the write does not leave
                        // the property ignoring every later assignment.
                        supressStartPointX = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guard pattern as StartPointX, with its own flag so that setting one coordinate
        /// never blocks another.
        /// </summary>
        private bool supressStartPointY;
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double StartPointY
        {
            get
            {
                return GetStartPointY();
            }
            set
            {
                if (!supressStartPointY)
                {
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
        }

        /// <summary>
        /// Same guard pattern for the end point's X coordinate.
        /// </summary>
        private bool supressEndPointX;
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double EndPointX
        {
            get
            {
                return GetEndPointX();
            }
            set
            {
                if (!supressEndPointX)
                {
                    try
                    {
                        supressEndPointX = true;
                        SetEndPointX(value);
                    }
                    finally
                    {
                        supressEndPointX = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guard pattern for the end point's Y coordinate.
        /// </summary>
        private bool supressEndPointY;
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double EndPointY
        {
            get
            {
                return GetEndPointY();
            }
            set
            {
                if (!supressEndPointY)
                {
                    try
                    {
                        supressEndPointY = true;
                        SetEndPointY(value);
                    }
                    finally
                    {
                        supressEndPointY = false;
                    }
                }
            }
        }

        /// <summary>
        /// The styling properties from here on carry a DisplayName attribute instead of the unit
        /// converter and HiddenWhenPlacing used by the coordinates.
        /// </summary>
        private bool supressLineStyle;
        [System.ComponentModel.DisplayName("LineStyle")]
        public LineStyle LineStyle
        {
            get
            {
                return GetLineStyle();
            }
            set
            {
                if (!supressLineStyle)
                {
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
        }

        private bool supressLineColor;
        [System.ComponentModel.DisplayName("LineColor")]
        public uint LineColor
        {
            get
            {
                return GetLineColor();
            }
            set
            {
                if (!supressLineColor)
                {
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
        }

        /// <summary>
        /// Typed as object, so this view model passes any value to the data object without checking
        /// it.
        /// </summary>
        private bool supressThicknessPresetId;
        [System.ComponentModel.DisplayName("ThicknessPresetId")]
        public object ThicknessPresetId
        {
            get
            {
                return GetThicknessPresetId();
            }
            set
            {
                if (!supressThicknessPresetId)
                {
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
        }

        private bool supressDashPatternPresetId;
        [System.ComponentModel.DisplayName("DashPatternPresetId")]
        public object DashPatternPresetId
        {
            get
            {
                return GetDashPatternPresetId();
            }
            set
            {
                if (!supressDashPatternPresetId)
                {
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
        }

        /// <summary>
        /// Returns 0.0 with no data objects. Otherwise it unboxes the value read by name, and that
        /// throws if the value is null or is not a boxed double.
        /// </summary>
        private double GetStartPointX()
        {
            return (DataObjectsInternal == null) ? 0.0 : (double)GetDataObjectPropertyValue("StartPointX");
        }

        private void SetStartPointX(double newValue)
        {
            // The write comes before the notification, so listeners that re-read through the
            // getter see the new value.
            SetDataObjectPropertyValue("StartPointX", newValue);
            OnPropertyChanged("StartPointX");
        }

        private double GetStartPointY()
        {
            return (DataObjectsInternal == null) ? 0.0 : (double)GetDataObjectPropertyValue("StartPointY");
        }

        private void SetStartPointY(double newValue)
        {
            SetDataObjectPropertyValue("StartPointY", newValue);
            OnPropertyChanged("StartPointY");
        }

        private double GetEndPointX()
        {
            return (DataObjectsInternal == null) ? 0.0 : (double)GetDataObjectPropertyValue("EndPointX");
        }

        private void SetEndPointX(double newValue)
        {
            SetDataObjectPropertyValue("EndPointX", newValue);
            OnPropertyChanged("EndPointX");
        }

        private double GetEndPointY()
        {
            return (DataObjectsInternal == null) ? 0.0 : (double)GetDataObjectPropertyValue("EndPointY");
        }

        private void SetEndPointY(double newValue)
        {
            SetDataObjectPropertyValue("EndPointY", newValue);
            OnPropertyChanged("EndPointY");
        }

        private LineStyle GetLineStyle()
        {
            // default(LineStyle) is the enum's zero value and is returned only while nothing is
            // loaded.
            return (DataObjectsInternal == null) ? default(LineStyle) : (LineStyle)GetDataObjectPropertyValue("LineStyle");
        }

        private void SetLineStyle(LineStyle newValue)
        {
            SetDataObjectPropertyValue("LineStyle", newValue);
            OnPropertyChanged("LineStyle");
        }

        private uint GetLineColor()
        {
            // Unboxing to uint needs an exact boxed uint; for example, a boxed int holding the
            // same number would throw InvalidCastException.
            return (DataObjectsInternal == null) ? 0u : (uint)GetDataObjectPropertyValue("LineColor");
        }

        private void SetLineColor(uint newValue)
        {
            SetDataObjectPropertyValue("LineColor", newValue);
            OnPropertyChanged("LineColor");
        }

        private object GetThicknessPresetId()
        {
            // Unlike the typed getters, this returns the raw object without a cast, and null while
            // nothing is loaded.
            return (DataObjectsInternal == null) ? null : GetDataObjectPropertyValue("ThicknessPresetId");
        }

        private void SetThicknessPresetId(object newValue)
        {
            SetDataObjectPropertyValue("ThicknessPresetId", newValue);
            OnPropertyChanged("ThicknessPresetId");
        }

        private object GetDashPatternPresetId()
        {
            return (DataObjectsInternal == null) ? null : GetDataObjectPropertyValue("DashPatternPresetId");
        }

        private void SetDashPatternPresetId(object newValue)
        {
            SetDataObjectPropertyValue("DashPatternPresetId", newValue);
            OnPropertyChanged("DashPatternPresetId");
        }
    }
}
