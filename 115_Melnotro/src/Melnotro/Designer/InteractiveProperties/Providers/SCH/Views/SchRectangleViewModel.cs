/*
 * Exposes the position, size, border, fill and lock state of the selected schematic rectangles to
 * the property panel. Each public property reads from the selection via
 * GetDataObjectPropertyValue. Each setter writes via SetDataObjectPropertyValue and then raises a
 * change notification under its own name. A guard flag per property turns a write that arrives
 * while that property is already being written into a no-op. Getters fall back to null or the
 * type's default when DataObjectsInternal is null, which is the case with no selection.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    [MarkPropertiesToViewUpdate]
    public class SchRectangleViewModel : SchGraphicalObjectViewModel
    {
        /// <summary>
        /// One guard per editable property. Each is true only while its property's setter is inside
        /// the try block, and its finally block always clears it.
        /// </summary>
        private bool supressX;
        private bool supressY;
        private bool supressWidth;
        private bool supressHeight;
        private bool supressLineWidth;
        private bool supressLineStyle;
        private bool supressColor;
        private bool supressAreaColor;
        private bool supressIsSolid;
        private bool supressTransparent;
        private bool supressLocked;
        /// <summary>
        /// Builds a new list on every call, holding only the location behavior type.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> {
                typeof(SchLocationBehavior)
            };
        }
        /// <summary>
        /// The element type that the DataObjects getter casts the selection to.
        /// </summary>
        [ViewGeneratorIgnoreAttribute]
        public override Type DataObjectType => typeof(Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchRectangleDataObject);

        [ViewGeneratorIgnoreAttribute]
        public IEnumerable<Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchRectangleDataObject> DataObjects
        {
            get
            {
                // Reads DataObjectsInternal once into a local, so the null check and the cast use
                // the same collection.
                var dataObjects = DataObjectsInternal;
                // LINQ Cast is deferred, so a selected object that is not a rectangle data object
                // fails only when the sequence is enumerated.
                return dataObjects != null ? dataObjects.Cast<Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchRectangleDataObject>() : null;
            }
            set
            {
                // A value equal to the current one returns early, so it raises no DataObjects
                // notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }
                DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnoreAttribute]
        public override string DataObjectTypeDisplayName => "Rectangle";

        /// <summary>
        /// The focus target is given by the code name LineWidth, not by the Border Width label that
        /// DisplayName sets.
        /// </summary>
        [ViewGeneratorIgnoreAttribute]
        public override string DefaultFocusedPropertyName => "LineWidth";


        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        [UseInViewUpdate]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> X
        {
            get { return GetX(); }
            // While SetX runs, a nested write to X, such as one triggered by the X notification,
            // is ignored. The finally block re-enables writes even if SetX throws.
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

        [HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
        [UseInViewUpdate]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> Y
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

        [HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
        [UseInViewUpdate]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> Width
        {
            get { return GetWidth(); }
            // The guard is per property: during a Width write, a nested write to Height is still
            // carried out, while one to Width is dropped.
            set
            {
                if (!supressWidth)
                {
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
        }

        [HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
        [UseInViewUpdate]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> Height
        {
            get { return GetHeight(); }
            set
            {
                if (!supressHeight)
                {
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
        }

        /// <summary>
        /// The DisplayName attribute only changes the shown label. Reads, writes and notifications
        /// still use the code name LineWidth.
        /// </summary>
        [DisplayName("Border Width")]
        [UseInViewUpdate]
        public Rt_Schematic.TSize LineWidth
        {
            get { return GetLineWidth(); }
            set
            {
                if (!supressLineWidth)
                {
                    try
                    {
                        supressLineWidth = true;
                        SetLineWidth(value);
                    }
                    finally
                    {
                        supressLineWidth = false;
                    }
                }
            }
        }

        [DisplayName("Border Style")]
        [UseInViewUpdate]
        public Rt_Schematic.TLineStyle LineStyle
        {
            get { return GetLineStyle(); }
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

        /// <summary>
        /// Color holds the border colour and AreaColor holds the fill; both are stored as uint and
        /// are read and written under separate names.
        /// </summary>
        [DisplayName("Border Color")]
        [UseInViewUpdate]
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

        [DisplayName("Fill Color")]
        [UseInViewUpdate]
        public uint AreaColor
        {
            get { return GetAreaColor(); }
            set
            {
                if (!supressAreaColor)
                {
                    try
                    {
                        supressAreaColor = true;
                        SetAreaColor(value);
                    }
                    finally
                    {
                        supressAreaColor = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shown as Draw Solid, but stored and notified under the code name IsSolid.
        /// </summary>
        [DisplayName("Draw Solid")]
        [UseInViewUpdate]
        public bool IsSolid
        {
            get { return GetIsSolid(); }
            set
            {
                if (!supressIsSolid)
                {
                    try
                    {
                        supressIsSolid = true;
                        SetIsSolid(value);
                    }
                    finally
                    {
                        supressIsSolid = false;
                    }
                }
            }
        }

        [UseInViewUpdate]
        public bool Transparent
        {
            // With nothing selected this reads as false, the default of bool.
            get { return GetTransparent(); }
            set
            {
                if (!supressTransparent)
                {
                    try
                    {
                        supressTransparent = true;
                        SetTransparent(value);
                    }
                    finally
                    {
                        supressTransparent = false;
                    }
                }
            }
        }

        [UseInViewUpdate]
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
        
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> GetX()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            // The stored object is unboxed to int and then converted to SmartNumericValue<int>.
            // Any stored type other than a boxed int throws InvalidCastException, and null throws
            // NullReferenceException.
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X");
        }

        private void SetX(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> newValue)
        {
            // The selection is updated before the notification, so a handler that reads X back
            // sees the new value.
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }
        
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> GetY()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y");
        }

        private void SetY(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }
        
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> GetWidth()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            // Same two-step conversion as X: unbox to int, then convert. The same rule applies to
            // Height below.
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Width");
        }

        private void SetWidth(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Width", newValue);
            OnPropertyChanged("Width");
        }
        
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> GetHeight()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Height");
        }

        private void SetHeight(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Height", newValue);
            OnPropertyChanged("Height");
        }
        
        private Rt_Schematic.TSize GetLineWidth()
        {
            if(DataObjectsInternal == null)
            {
                // With nothing selected, the zero value of the TSize enum is shown as the border
                // width.
                return default(Rt_Schematic.TSize);
            }
            return (Rt_Schematic.TSize)GetDataObjectPropertyValue("LineWidth");
        }

        private void SetLineWidth(Rt_Schematic.TSize newValue)
        {
            SetDataObjectPropertyValue("LineWidth", newValue);
            OnPropertyChanged("LineWidth");
        }
        
        private Rt_Schematic.TLineStyle GetLineStyle()
        {
            if(DataObjectsInternal == null)
            {
                // With nothing selected, the line style falls back to the enum's zero value.
                return default(Rt_Schematic.TLineStyle);
            }
            return (Rt_Schematic.TLineStyle)GetDataObjectPropertyValue("LineStyle");
        }

        private void SetLineStyle(Rt_Schematic.TLineStyle newValue)
        {
            SetDataObjectPropertyValue("LineStyle", newValue);
            OnPropertyChanged("LineStyle");
        }
        
        private uint GetColor()
        {
            if(DataObjectsInternal == null)
            {
                return default(uint);
            }
            // The stored border colour must be a boxed uint; no conversion from other numeric
            // types is attempted.
            return (uint)GetDataObjectPropertyValue("Color");
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }
        
        private uint GetAreaColor()
        {
            if(DataObjectsInternal == null)
            {
                return default(uint);
            }
            // Uses the same uint unboxing as Color but reads the separate AreaColor value, so the
            // border and fill colours never affect each other.
            return (uint)GetDataObjectPropertyValue("AreaColor");
        }

        private void SetAreaColor(uint newValue)
        {
            SetDataObjectPropertyValue("AreaColor", newValue);
            OnPropertyChanged("AreaColor");
        }
        
        private bool GetIsSolid()
        {
            if(DataObjectsInternal == null)
            {
                return default(bool);
            }
            // Unboxing to bool needs a boxed bool; a null stored value throws here.
            return (bool)GetDataObjectPropertyValue("IsSolid");
        }

        private void SetIsSolid(bool newValue)
        {
            SetDataObjectPropertyValue("IsSolid", newValue);
            OnPropertyChanged("IsSolid");
        }
        
        private bool GetTransparent()
        {
            if(DataObjectsInternal == null)
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue("Transparent");
        }

        private void SetTransparent(bool newValue)
        {
            // Writes and notifies only Transparent; IsSolid and the colours are left untouched.
            SetDataObjectPropertyValue("Transparent", newValue);
            OnPropertyChanged("Transparent");
        }
        
        private bool GetLocked()
        {
            if(DataObjectsInternal == null)
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            // The lock flag is written to the selection first, then Locked is notified, the same
            // order as every other setter here.
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }
        
    }
}
