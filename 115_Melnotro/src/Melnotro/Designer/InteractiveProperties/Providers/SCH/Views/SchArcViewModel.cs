/*
 * Presents an arc's properties to the property editor by routing each one through name-based reads
 * and writes on the data objects held in DataObjectsInternal. Every public property getter calls a
 * private Get helper that returns null, false or default while no data objects are attached, and
 * otherwise converts the value read under the property's name. Every setter calls a private Set
 * helper that writes the value by name and then raises PropertyChanged. Each setter is wrapped in
 * its own flag that drops nested writes to the same property until the outer write finishes.
 * DataObjects is a typed view over the same internal collection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Common;
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    [MarkPropertiesToViewUpdate]
    public class SchArcViewModel : SchGraphicalObjectViewModel
    {
        public bool SchArcImage { get;set; }

        /// <summary>
        /// Builds a new list on each call, naming SchLocationBehavior as the only behavior type
        /// tied to arcs.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>()
            {
                typeof(SchLocationBehavior)
            };
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchArcDataObject);
 
        /// <summary>
        /// A typed view of DataObjectsInternal. The getter casts lazily, so an element that is not
        /// a SchArcDataObject throws only when the sequence is enumerated, and a null internal
        /// collection yields null rather than an empty sequence.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchArcDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<SchArcDataObject>();
            set
            {
                // Assigning the same collection instance again does nothing and raises no
                // notification, while a different instance with the same contents still counts as
                // a change.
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

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(LineWidth);

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        [UseInViewUpdate]
        public SmartNumericValue<int> X 
        { 
            get => GetX();
            set
            {
                // The flag is set only while SetX runs, so a write to X that arrives during that
                // call, such as one from a handler of the change SetX raises, returns here without
                // writing. The finally block clears the flag even if the write throws, so a failed
                // write does not block later writes to X.
                if (supressX)
                {
                    return;
                }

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
        private bool supressX;

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        [UseInViewUpdate]
        public SmartNumericValue<int> Y 
        { 
            get => GetY();
            set
            {
                // Same guard as X but with its own flag, so a nested write to Y is dropped without
                // blocking writes to other properties.
                if (supressY)
                {
                    return;
                }
                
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
        private bool supressY;

        [UseInViewUpdate]
        public bool Locked 
        { 
            get => GetLocked();
            set
            {
                if (supressLocked)
                {
                    return;
                }
                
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
        private bool supressLocked;

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        [UseInViewUpdate]
        public SmartNumericValue<int> Radius 
        { 
            get => GetRadius();
            set
            {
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
        private bool supressRadius;

        [DisplayName("Border Width")]
        [UseInViewUpdate]
        public TSize LineWidth 
        { 
            get => GetLineWidth();
            set
            {
                if (supressLineWidth)
                {
                    return;
                }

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
        private bool supressLineWidth;

        [UseInViewUpdate]
        public uint Color 
        { 
            get => GetColor();
            set
            {
                if (supressColor)
                {
                    return;
                }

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
        private bool supressColor;

        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        [UseInViewUpdate]
        public SmartNumericValue<double> StartAngle 
        { 
            get => GetStartAngle();
            set
            {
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
        private bool supressStartAngle;

        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        [UseInViewUpdate]
        public SmartNumericValue<double> EndAngle 
        { 
            get => GetEndAngle();
            set
            {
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
        private bool supressEndAngle;

        /// <summary>
        /// With no data objects attached this returns null; otherwise it reads the value stored
        /// under the name "X".
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }
            // The stored value must be exactly a boxed int, because unboxing throws for null or
            // any other type. The int is then turned into a SmartNumericValue<int> by that type's
            // conversion operator.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // The value is written before PropertyChanged is raised, so a listener that reads X
            // back in response gets the new value through GetX.
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// Reports false, that is unlocked, when no data objects are attached.
        /// </summary>
        private bool GetLocked()
        {
            if (DataObjectsInternal is null)
            {
                return false;
            }
            // A direct unboxing cast, so the stored value must be a boxed bool.
            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        private SmartNumericValue<int> GetRadius()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Radius));
        }

        private void SetRadius(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Radius), newValue);
            OnPropertyChanged(nameof(Radius));
        }

        /// <summary>
        /// Falls back to default(TSize) when no data objects are attached; otherwise the stored
        /// value is unboxed to TSize.
        /// </summary>
        private TSize GetLineWidth()
        {
            if (DataObjectsInternal is null)
            {
                return default;
            }
            return (TSize)GetDataObjectPropertyValue(nameof(LineWidth));
        }

        private void SetLineWidth(TSize newValue)
        {
            SetDataObjectPropertyValue(nameof(LineWidth), newValue);
            OnPropertyChanged(nameof(LineWidth));
        }

        private uint GetColor()
        {
            if (DataObjectsInternal is null)
            {
                return default;
            }
            // Returns 0 when there are no data objects; otherwise the stored value must be a boxed
            // uint.
            return (uint)GetDataObjectPropertyValue(nameof(Color));
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(Color), newValue);
            OnPropertyChanged(nameof(Color));
        }

        private SmartNumericValue<double> GetStartAngle()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }
            // Uses the same two-step conversion as X, but here the stored value must be a boxed
            // double, so a boxed int or float would make the unboxing throw.
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(StartAngle));
        }

        private void SetStartAngle(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(StartAngle), newValue);
            OnPropertyChanged(nameof(StartAngle));
        }

        private SmartNumericValue<double> GetEndAngle()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }
            // EndAngle is read and converted exactly like StartAngle and is not checked against it
            // here.
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(EndAngle));
        }

        private void SetEndAngle(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(EndAngle), newValue);
            OnPropertyChanged(nameof(EndAngle));
        }
    }
}
