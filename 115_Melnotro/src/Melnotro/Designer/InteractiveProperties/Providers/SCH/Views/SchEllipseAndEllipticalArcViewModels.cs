/*
 * Two view models expose the properties of selected schematic ellipse and elliptical-arc data
 * objects to a property editor. Each public property getter goes through a private Get method that
 * reads a value by name with GetDataObjectPropertyValue, and returns null, zero or false when no
 * data objects are attached. Each setter goes through a private Set method that writes with
 * SetDataObjectPropertyValue and then raises OnPropertyChanged under the public property's name. A
 * boolean flag for each property blocks a nested set of that same property while the first set is
 * still running. The DataObjects properties present the base class's untyped collection as typed
 * sequences.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.Common;
    using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
    using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
    using Melnotro.Designer.InteractiveProperties.Views;
    using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

    using Rt_Schematic;

    /// <summary>
    /// View model for ellipse data objects. Every editable property here carries UseInViewUpdate,
    /// and the geometry values (X, Y, Radius, SecondaryRadius) also carry the length converter and
    /// HiddenWhenPlacing.
    /// </summary>
    [MarkPropertiesToViewUpdate] 
	[WarmUp]
    public class SchEllipseViewModel : SchGraphicalObjectViewModel
    {
        public bool SchElipseImage { get; set; }

		/// <summary>
		/// Builds a new one-element list on every call. The elliptical arc view model below does
		/// not override this method.
		/// </summary>
		public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> {typeof(SchLocationBehavior)};
        }

        #region Views generated properties

        /// <summary>
        /// Reports the concrete data object type this view model edits, so the base class and
        /// editor can match it to selected objects.
        /// </summary>
        [ViewGeneratorIgnoreAttribute]
        public override System.Type DataObjectType => typeof(SchEllipseDataObject);

        [ViewGeneratorIgnoreAttribute]
        public IEnumerable<SchEllipseDataObject> DataObjects
        {
            // Gives a typed view of the shared base collection. Null in the base stays null here
            // and is not turned into an empty sequence.
            get
            {
                var castResult = base.DataObjectsInternal;
                if (castResult == null)
                    return null;
                // Cast is lazy, so an element that is not a SchEllipseDataObject throws
                // InvalidCastException only when the sequence is enumerated, not here.
                return castResult.Cast<SchEllipseDataObject>();
            }
            set
            {
                // The property is typed as an interface, so this compares references. Assigning
                // the same collection instance is a no-op with no notification, but a different
                // collection holding the same items still notifies.
                if (base.DataObjectsInternal == value)
                    return;

                base.DataObjectsInternal = value;
                // Raised after the base field is updated, so handlers that read DataObjects see
                // the new collection.
                OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnoreAttribute]
        public override string DataObjectTypeDisplayName =>
            "Ellipse";

        /// <summary>
        /// Refers by string to the LineWidth property below, so renaming that property leaves this
        /// name pointing at nothing.
        /// </summary>
        [ViewGeneratorIgnoreAttribute]
        public override string DefaultFocusedPropertyName => "LineWidth";

        /// <summary>
        /// The flag makes the set non-reentrant. For example, if SetX raises PropertyChanged and a
        /// handler writes X back, that inner set returns at once without writing again. The finally
        /// block clears the flag even when the write throws, so a failed set does not lock X
        /// against later edits.
        /// </summary>
        [ConverterType("SchLengthValueConverter"), UseInViewUpdate, HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                if (supressX)
                    return;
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


        /// <summary>
        /// Same re-entry guard as X, using its own flag, so setting Y inside an X change still goes
        /// through.
        /// </summary>
        [ConverterType("SchLengthValueConverter"), UseInViewUpdate, HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (supressY)
                    return;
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


        /// <summary>
        /// Same guarded pattern as X, for the primary radius.
        /// </summary>
        [ConverterType("SchLengthValueConverter"), UseInViewUpdate, HiddenWhenPlacing]
        public SmartNumericValue<int> Radius
        {
            get => GetRadius();
            set
            {
                if (supressRadius)
                    return;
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
        /// Same guarded pattern as X, for the second radius of the ellipse.
        /// </summary>
        [ConverterType("SchLengthValueConverter"), UseInViewUpdate, HiddenWhenPlacing]
        public SmartNumericValue<int> SecondaryRadius
        {
            get => GetSecondaryRadius();
            set
            {
                if (supressSecondaryRadius)
                    return;
                try
                {
                    supressSecondaryRadius = true;
                    SetSecondaryRadius(value);
                }
                finally
                {
                    supressSecondaryRadius = false;
                }
            }
        }


        /// <summary>
        /// Shown as "Border Width". Unlike the geometry values, it has no converter attribute and
        /// is not hidden when placing.
        /// </summary>
        [UseInViewUpdate, DisplayName("Border Width")]
        public TSize LineWidth
        {
            get => GetLineWidth();
            set
            {
                if (supressLineWidth)
                    return;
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


        /// <summary>
        /// Packed colour value as an unsigned integer, shown as "Border Color". It reads as 0 when
        /// no data objects are attached.
        /// </summary>
        [DisplayName("Border Color"), UseInViewUpdate]
        public uint Color
        {
            get => GetColor();
            set
            {
                if (supressColor)
                    return;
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


        /// <summary>
        /// Fill colour, read and written under the data-object name "AreaColor" with the same guard
        /// as the other properties.
        /// </summary>
        [DisplayName("Fill Color"), UseInViewUpdate]
        public uint AreaColor
        {
            get => GetAreaColor();
            set
            {
                if (supressAreaColor)
                    return;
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


        /// <summary>
        /// Shown as "Draw Solid". It reads as false when nothing is attached.
        /// </summary>
        [DisplayName("Draw Solid"), UseInViewUpdate]
        public bool IsSolid
        {
            get => GetIsSolid();
            set
            {
                if (supressIsSolid)
                    return;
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


        /// <summary>
        /// Same guarded read/write pattern as the other properties, under the name "Transparent".
        /// </summary>
        [UseInViewUpdate]
        public bool Transparent
        {
            get => GetTransparent();
            set
            {
                if (supressTransparent)
                    return;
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


        /// <summary>
        /// Same guarded pattern as the other properties. It reads as false when nothing is
        /// attached.
        /// </summary>
        [UseInViewUpdate]
        public bool Locked
        {
            get => GetLocked();
            set
            {
                if (supressLocked)
                    return;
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

#endregion

        #region Property accessors

        #region X

        /// <summary>
        /// With no data objects this returns null, so the editor shows an empty value. Otherwise
        /// the boxed result is first unboxed as int, which requires the stored value to be exactly
        /// a boxed int, and then converted to SmartNumericValue&lt;int&gt;.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)           
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X");
        }


        /// <summary>
        /// Writes before notifying, so a handler that reads X while handling the event gets the new
        /// value through GetX. The notification name matches the public property name.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }

        #endregion


        #region Y

        /// <summary>
        /// Same null-when-empty rule and int unboxing as GetX, for "Y".
        /// </summary>
        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)           
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y");
        }


        /// <summary>
        /// Write first, then notify under "Y".
        /// </summary>
        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }

        #endregion


        #region Radius

        /// <summary>
        /// Same null-when-empty rule and int unboxing as GetX, for "Radius".
        /// </summary>
        private SmartNumericValue<int> GetRadius()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Radius");       
        }


        /// <summary>
        /// Write first, then notify under "Radius".
        /// </summary>
        private void SetRadius(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Radius", newValue);
            OnPropertyChanged("Radius");
        }

        #endregion


        #region SecondaryRadius

        /// <summary>
        /// Same null-when-empty rule and int unboxing as GetX, for "SecondaryRadius".
        /// </summary>
        private SmartNumericValue<int> GetSecondaryRadius()
        {
            if (DataObjectsInternal == null)          
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("SecondaryRadius");            
        }

        /// <summary>
        /// Write first, then notify under "SecondaryRadius".
        /// </summary>
        private void SetSecondaryRadius(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("SecondaryRadius", newValue);
            OnPropertyChanged("SecondaryRadius");
        }

        #endregion


        #region LineWidth

        /// <summary>
        /// With nothing attached this returns zero converted to TSize instead of null. Otherwise
        /// the stored value is cast directly to TSize.
        /// </summary>
        private TSize GetLineWidth()
        {
            if(DataObjectsInternal == null)
                return (TSize)0;

            return (TSize)GetDataObjectPropertyValue("LineWidth"); 
        }


        /// <summary>
        /// Write first, then notify under "LineWidth".
        /// </summary>
        private void SetLineWidth(TSize newValue)
        {
            SetDataObjectPropertyValue("LineWidth", newValue);
            OnPropertyChanged("LineWidth");
        }

        #endregion


        #region Color

        /// <summary>
        /// Returns 0 when nothing is attached. Otherwise the stored value must unbox as uint.
        /// </summary>
        private uint GetColor()
        {
            if (DataObjectsInternal == null) 
                return (uint)0;

            return (uint)GetDataObjectPropertyValue("Color");
        }


        /// <summary>
        /// Write first, then notify under "Color".
        /// </summary>
        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }

        #endregion


        #region AreaColor

        /// <summary>
        /// Returns 0 when nothing is attached. Otherwise the stored value must unbox as uint.
        /// </summary>
        private uint GetAreaColor()
        {
            if (DataObjectsInternal == null)
                return (uint)0;

            return (uint)GetDataObjectPropertyValue("AreaColor");
        }


        /// <summary>
        /// Write first, then notify under "AreaColor".
        /// </summary>
        private void SetAreaColor(uint newValue)
        {
            SetDataObjectPropertyValue("AreaColor", newValue);
            OnPropertyChanged("AreaColor");
        }

        #endregion


        #region IsSolid

        /// <summary>
        /// Returns false when nothing is attached. Otherwise the stored value must unbox as bool.
        /// </summary>
        private bool GetIsSolid()
        {
            if (DataObjectsInternal == null)          
                return false;

            return (bool)GetDataObjectPropertyValue("IsSolid");
        }


        /// <summary>
        /// Write first, then notify under "IsSolid".
        /// </summary>
        private void SetIsSolid(bool newValue)
        {
            SetDataObjectPropertyValue("IsSolid", newValue);
            OnPropertyChanged("IsSolid");
        }

        #endregion


        #region Transparent

        /// <summary>
        /// Returns false when nothing is attached. Otherwise the stored value must unbox as bool.
        /// </summary>
        private bool GetTransparent()
        {
            if (DataObjectsInternal == null)           
                return false;

            return (bool)GetDataObjectPropertyValue("Transparent");
        }


        /// <summary>
        /// Write first, then notify under "Transparent".
        /// </summary>
        private void SetTransparent(bool newValue)
        {
            SetDataObjectPropertyValue("Transparent", newValue);
            OnPropertyChanged("Transparent");
        }

        #endregion


        #region Locked

        /// <summary>
        /// Returns false when nothing is attached. Otherwise the stored value must unbox as bool.
        /// </summary>
        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("Locked");
        }


        /// <summary>
        /// Write first, then notify under "Locked".
        /// </summary>
        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

        #endregion   

        #endregion

        #region Property suppression
            /// <summary>
            /// One re-entry flag per guarded property. Each is an instance field starting false, so
            /// every view model instance guards its own properties independently.
            /// </summary>
            bool supressX;
            bool supressY;
            bool supressRadius;
            bool supressSecondaryRadius;
            bool supressLineWidth;
            bool supressColor;
            bool supressAreaColor;
            bool supressIsSolid;
            bool supressTransparent;
            bool supressLocked;
        #endregion

    }


    /// <summary>
    /// View model for elliptical arc data objects, using the same get/set and re-entry pattern as
    /// the ellipse. It adds StartAngle and EndAngle as double values. None of its properties carry
    /// UseInViewUpdate, and it does not override GetAssociatedBehaviorTypes or
    /// DefaultFocusedPropertyName.
    /// </summary>
    public class SchEllipticalArcViewModel : SchGraphicalObjectViewModel
    {
        #region Views generated properties

        /// <summary>
        /// Reports SchEllipticalArcDataObject as the concrete data object type this view model
        /// edits.
        /// </summary>
        [ViewGeneratorIgnoreAttribute]
        public override System.Type DataObjectType => typeof(SchEllipticalArcDataObject);

        [ViewGeneratorIgnoreAttribute]
        public IEnumerable<SchEllipticalArcDataObject> DataObjects
        {
            get
            {
                // Returns null when the base collection is null. Cast defers its type check to
                // enumeration, just as in the ellipse view model.
                var castResult = base.DataObjectsInternal;
                if (castResult == null)
                    return null;
                return castResult.Cast<SchEllipticalArcDataObject>();
            }
            set
            {
                // Reference comparison on the interface type: the same instance is ignored, and a
                // new instance always notifies.
                if (base.DataObjectsInternal == value)
                    return;

                base.DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnoreAttribute]
        public override string DataObjectTypeDisplayName =>
            "Elliptical Arc";


        /// <summary>
        /// Same re-entry guard as the ellipse X, but without UseInViewUpdate.
        /// </summary>
        [ConverterType("SchLengthValueConverter"), HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                if (supressX)
                    return;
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


        /// <summary>
        /// Same guard as X, with its own flag.
        /// </summary>
        [ConverterType("SchLengthValueConverter"), HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (supressY)
                    return;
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


        /// <summary>
        /// Carries no attributes, so it is shown under its own name. The guard works as for the
        /// other properties.
        /// </summary>
        public bool Locked
        {
            get => GetLocked();
            set
            {
                if (supressLocked)
                    return;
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


        /// <summary>
        /// Shown as "X-Radius", but read and written under the data-object name "Radius".
        /// </summary>
        [ConverterType("SchLengthValueConverter"), HiddenWhenPlacing, DisplayName("X-Radius")]
        public SmartNumericValue<int> Radius
        {
            get => GetRadius();
            set
            {
                if (supressRadius)
                    return;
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
        /// Shown as "Y-Radius", but read and written under the data-object name "SecondaryRadius".
        /// </summary>
        [ConverterType("SchLengthValueConverter"), HiddenWhenPlacing, DisplayName("Y-Radius")]
        public SmartNumericValue<int> SecondaryRadius
        {
            get => GetSecondaryRadius();
            set
            {
                if (supressSecondaryRadius)
                    return;
                try
                {
                    supressSecondaryRadius = true;
                    SetSecondaryRadius(value);
                }
                finally
                {
                    supressSecondaryRadius = false;
                }
            }
        }


        /// <summary>
        /// Shown as "Line Width" here, while the ellipse labels the same value "Border Width".
        /// </summary>
        [DisplayName("Line Width")]
        public TSize LineWidth
        {
            get => GetLineWidth();
            set
            {
                if (supressLineWidth)
                    return;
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


        /// <summary>
        /// Has no display-name attribute. It reads as 0 when nothing is attached.
        /// </summary>
        public uint Color
        {
            get => GetColor();
            set
            {
                if (supressColor)
                    return;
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


        /// <summary>
        /// Uses the double converter instead of the length converter, since the value is a double
        /// rather than an int length.
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter"), HiddenWhenPlacing]
        public SmartNumericValue<double> StartAngle
        {
            get => GetStartAngle();
            set
            {
                if (supressStartAngle)
                    return;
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


        /// <summary>
        /// Same converter and guard as StartAngle, with its own flag.
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter"), HiddenWhenPlacing]
        public SmartNumericValue<double> EndAngle
        {
            get => GetEndAngle();
            set
            {
                if (supressEndAngle)
                    return;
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

#endregion

        #region Property accessors

        #region X

        /// <summary>
        /// Returns null when empty. Otherwise the stored value must be a boxed int before
        /// conversion to SmartNumericValue&lt;int&gt;.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X");
        }


        /// <summary>
        /// Write first, then notify under "X".
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }

        #endregion


        #region Y

        /// <summary>
        /// Same as GetX, for "Y".
        /// </summary>
        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y");
        }


        /// <summary>
        /// Write first, then notify under "Y".
        /// </summary>
        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }

        #endregion


        #region Locked

        /// <summary>
        /// Returns false when nothing is attached. Otherwise the stored value must unbox as bool.
        /// </summary>
        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("Locked");
        }


        /// <summary>
        /// Write first, then notify under "Locked".
        /// </summary>
        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

        #endregion


        #region Radius

        /// <summary>
        /// Returns null when empty. Otherwise the stored value must unbox as int.
        /// </summary>
        private SmartNumericValue<int> GetRadius()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Radius");
        }


        /// <summary>
        /// Write first, then notify under "Radius", the property displayed as "X-Radius".
        /// </summary>
        private void SetRadius(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Radius", newValue);
            OnPropertyChanged("Radius");
        }

        #endregion


        #region SecondaryRadius

        /// <summary>
        /// Returns null when empty. Otherwise the stored value must unbox as int.
        /// </summary>
        private SmartNumericValue<int> GetSecondaryRadius()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("SecondaryRadius");
        }


        /// <summary>
        /// Write first, then notify under "SecondaryRadius".
        /// </summary>
        private void SetSecondaryRadius(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("SecondaryRadius", newValue);
            OnPropertyChanged("SecondaryRadius");
        }

        #endregion


        #region LineWidth

        /// <summary>
        /// Returns zero converted to TSize when nothing is attached.
        /// </summary>
        private TSize GetLineWidth()
        {
            if (DataObjectsInternal == null)
                return (TSize)0;

            return (TSize)GetDataObjectPropertyValue("LineWidth");
        }


        /// <summary>
        /// Write first, then notify under "LineWidth".
        /// </summary>
        private void SetLineWidth(TSize newValue)
        {
            SetDataObjectPropertyValue("LineWidth", newValue);
            OnPropertyChanged("LineWidth");
        }

        #endregion


        #region Color

        /// <summary>
        /// Returns 0 when nothing is attached. Otherwise the stored value must unbox as uint.
        /// </summary>
        private uint GetColor()
        {
            if (DataObjectsInternal == null)
                return (uint)0;

            return (uint)GetDataObjectPropertyValue("Color");
        }


        /// <summary>
        /// Write first, then notify under "Color".
        /// </summary>
        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }

        #endregion


        #region StartAngle

        /// <summary>
        /// Returns null when empty. Otherwise the stored value must be exactly a boxed double,
        /// since unboxing an int or float here would throw.
        /// </summary>
        private SmartNumericValue<double> GetStartAngle()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("StartAngle");
        }


        /// <summary>
        /// Write first, then notify under "StartAngle".
        /// </summary>
        private void SetStartAngle(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("StartAngle", newValue);
            OnPropertyChanged("StartAngle");
        }

        #endregion


        #region EndAngle

        /// <summary>
        /// Same rule as GetStartAngle, for "EndAngle".
        /// </summary>
        private SmartNumericValue<double> GetEndAngle()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("EndAngle");
        }


        /// <summary>
        /// Write first, then notify under "EndAngle".
        /// </summary>
        private void SetEndAngle(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("EndAngle", newValue);
            OnPropertyChanged("EndAngle");
        }

        #endregion
        #endregion

        #region Property suppression
        /// <summary>
        /// One re-entry flag per guarded arc property, each starting false. These are separate from
        /// the ellipse view model's flags.
        /// </summary>
        bool supressX;
            bool supressY;
            bool supressLocked;
            bool supressRadius;
            bool supressSecondaryRadius;
            bool supressLineWidth;
            bool supressColor;
            bool supressStartAngle;
            bool supressEndAngle;
        #endregion
    }
}
