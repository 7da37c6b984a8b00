/*
 * View model for schematic line segments. It exposes the two endpoints X,Y and X2,Y2, plus width,
 * style, color and the locked flag. Every property reads by name through
 * GetDataObjectPropertyValue. Every setter writes by name through SetDataObjectPropertyValue and
 * then raises PropertyChanged, guarded by its own suppress flag against reentrant writes. While
 * DataObjectsInternal is null, getters return null, false, zero or the enum default.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;
using System.Linq;

public class SchLineViewModel : SchGraphicalObjectViewModel
{
        /// <summary>
        /// One reentrancy flag per property. Each is true only while that property's Set call runs
        /// and is reset in a finally block.
        /// </summary>
        private bool supressX;
        private bool supressY;
        private bool supressX2;
        private bool supressY2;
        private bool supressLineWidth;
        private bool supressLineStyle;
        private bool supressColor;
        private bool supressLocked;

#region Generated ViewModel members

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchLineDataObject);

        // collection of data objects of the type SchLineDataObject
        [ViewGeneratorIgnore]
        public IEnumerable<SchLineDataObject> DataObjects
        {
            // Cast is lazy, so a wrong element type throws only when the result is enumerated.
            get => DataObjectsInternal?.Cast<SchLineDataObject>();
        
            set
            {
                // The same collection instance assigned twice raises no PropertyChanged.
                if (DataObjectsInternal != value)
                {
                    DataObjectsInternal = value;
                    OnPropertyChanged(nameof(DataObjects));
                }
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Line";
        
        /// <summary>
        /// nameof ties this attribute to the converter class at compile time, so a rename of that
        /// class updates it or fails the build.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]       
        [HiddenWhenPlacing]       
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                // A write of X that arrives while SetX is still running returns here without
                // effect.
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

        [ConverterType(nameof(SchLengthValueConverter))]       
        [HiddenWhenPlacing]       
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
        /// The second endpoint has its own property. Its setter writes only X2, so the first
        /// endpoint stays put.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]       
        [HiddenWhenPlacing]       
        public SmartNumericValue<int> X2
        {
            get => GetX2();
            set
            {
                if (supressX2)
                    return;
                try
                {
                    supressX2 = true;
                    SetX2(value);
                }
                finally
                {
                    supressX2 = false;
                }
            }
        }

        [ConverterType(nameof(SchLengthValueConverter))]       
        [HiddenWhenPlacing]       
        public SmartNumericValue<int> Y2
        {
            get => GetY2();
            set
            {
                if (supressY2)
                    return;
                try
                {
                    supressY2 = true;
                    SetY2(value);
                }
                finally
                {
                    supressY2 = false;
                }
            }
        }

        /// <summary>
        /// Carries no converter attribute, so the raw TSize value is what is read and written.
        /// </summary>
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

        public TLineStyle LineStyle
        {
            get => GetLineStyle();
            set
            {
                if (supressLineStyle)
                    return;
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
        /// A packed uint passed through unchanged, with no converter attribute.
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
        /// Unboxes the stored value to int and converts it to SmartNumericValue&lt;int&gt;. For
        /// example, a boxed 250 becomes SmartNumericValue&lt;int&gt; 250. Any other stored type
        /// makes the unboxing throw.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// Same two-step conversion as GetX, applied to the second endpoint's X.
        /// </summary>
        private SmartNumericValue<int> GetX2()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X2));
        }

        private void SetX2(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X2), newValue);
            OnPropertyChanged(nameof(X2));
        }

        private SmartNumericValue<int> GetY2()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y2));
        }

        private void SetY2(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y2), newValue);
            OnPropertyChanged(nameof(Y2));
        }

        private TSize GetLineWidth()
        {
            // default(TSize) is returned when there is no collection, without calling the base
            // lookup.
            if (DataObjectsInternal == null)
                return default(TSize);
            return (TSize)GetDataObjectPropertyValue(nameof(LineWidth));
        }

        private void SetLineWidth(TSize newValue)
        {
            SetDataObjectPropertyValue(nameof(LineWidth), newValue);
            OnPropertyChanged(nameof(LineWidth));
        }

        private TLineStyle GetLineStyle()
        {
            if (DataObjectsInternal == null)
                return default(TLineStyle);
            return (TLineStyle)GetDataObjectPropertyValue(nameof(LineStyle));
        }

        private void SetLineStyle(TLineStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(LineStyle), newValue);
            OnPropertyChanged(nameof(LineStyle));
        }

        private uint GetColor()
        {
            // Returns 0 when there is no collection. Callers can't tell this apart from a stored
            // color whose value is 0.
            if (DataObjectsInternal == null)
                return 0;
            return (uint)GetDataObjectPropertyValue(nameof(Color));
        }

        private void SetColor(uint newValue)
        {
            // The value is written before PropertyChanged is raised, so handlers see the new
            // color.
            SetDataObjectPropertyValue(nameof(Color), newValue);
            OnPropertyChanged(nameof(Color));
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
                return false;
            // A direct unbox: the stored value must be a boxed bool.
            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

#endregion
}
