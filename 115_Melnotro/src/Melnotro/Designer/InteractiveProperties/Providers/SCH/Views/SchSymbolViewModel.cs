/*
 * A property view model for IEEE symbols that shows a symbol's position, rotation, symbol kind,
 * size, line width and color, and reads and writes each value through the base class's named
 * data-object accessors. Each public getter calls a private Get method. That method returns a
 * fixed fallback when no data objects are set, and otherwise casts the value fetched by property
 * name. Each setter raises its own flag, calls the private Set method, which writes the value and
 * then raises change notification, and clears the flag in a finally block. The key sent to the
 * base accessors is the view model property's own name taken with nameof, so renaming a property
 * also renames that key.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUpAttribute]
    public class SchSymbolViewModel : SchGraphicalObjectViewModel
    {
        /// <summary>
        /// Per-property guard flags, each true only while its own setter is running; they let a
        /// nested assignment to the same property fall through without writing.
        /// </summary>
        bool supressX;
        bool supressY;
        bool supressRotation;
        bool supressSymbol;
        bool supressScaleFactor;
        bool supressLineWidth;
        bool supressColor;

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // Builds a new one-element list on every call, so callers may change the returned list
            // without affecting later calls.
            return new List<Type>()
            {
                typeof(SchLocationBehavior)
            };
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get
            {
                return typeof(SchSymbolDataObject);
            }
        }

        [ViewGeneratorIgnore]
        public IEnumerable<SchSymbolDataObject> DataObjects
        {
            get
            {
                // A null internal collection is passed on as null rather than as an empty
                // sequence.
                var dataObjects = this.DataObjectsInternal;
                if (dataObjects == null)
                {
                    return null;
                }

                // Cast is lazy, so an element that is not a SchSymbolDataObject throws only when
                // the result is enumerated, not here.
                return dataObjects.Cast<SchSymbolDataObject>();
            }
            set
            {
                // Assigning the same value again returns early, so no change notification is
                // raised.
                if (this.DataObjectsInternal == value)
                    return;

                this.DataObjectsInternal = value;
                // Only the DataObjects notification is raised here; the bound values such as X and
                // Color get no change notifications on this path.
                this.OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "IEEE Symbol";
            }
        }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            get
            {
                return nameof(Symbol);
            }
        }

        [ConverterType("SchLengthValueConverter"), HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get
            {
                return GetX();
            }
            set
            {
                // If anything triggered by SetX assigns X again before it returns, that inner
                // assignment is skipped because the flag is still set.
                if (!this.supressX)
                {
                    try
                    {
                        this.supressX = true;
                        this.SetX(value);
                    }
                    finally
                    {
                        // Clearing the flag in finally keeps X writable after SetX throws;
                        // otherwise every later assignment to X would be ignored.
                        this.supressX = false;
                    }
                }
            }
        }

        [ConverterType("SchLengthValueConverter"), HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get
            {
                return GetY();
            }
            set
            {
                // Same guard pattern as X, using its own flag, so assigning Y while X is being set
                // still goes through.
                if (!this.supressY)
                {
                    try
                    {
                        this.supressY = true;
                        this.SetY(value);
                    }
                    finally
                    {
                        this.supressY = false;
                    }
                }
            }
        }

        [DisplayName("Rotation")]
        public TRotationBy90 Rotation
        {
            get
            {
                return GetRotation();
            }
            set
            {
                if (!this.supressRotation)
                {
                    try
                    {
                        this.supressRotation = true;
                        this.SetRotation(value);
                    }
                    finally
                    {
                        this.supressRotation = false;
                    }
                }
            }
        }

        public TIeeeSymbol Symbol
        {
            get
            {
                return GetSymbol();
            }
            set
            {
                if (!this.supressSymbol)
                {
                    try
                    {
                        this.supressSymbol = true;
                        this.SetSymbol(value);
                    }
                    finally
                    {
                        this.supressSymbol = false;
                    }
                }
            }
        }

        /// <summary>
        /// DisplayName labels this property "Size" in the property view even though the code and
        /// the data-object key use ScaleFactor.
        /// </summary>
        [DisplayName("Size"), ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> ScaleFactor
        {
            get
            {
                return GetScaleFactor();
            }
            set
            {
                if (!this.supressScaleFactor)
                {
                    try
                    {
                        this.supressScaleFactor = true;
                        this.SetScaleFactor(value);
                    }
                    finally
                    {
                        this.supressScaleFactor = false;
                    }
                }
            }
        }

        [DisplayName("Line")]
        public TSize LineWidth
        {
            get
            {
                return GetLineWidth();
            }
            set
            {
                if (!this.supressLineWidth)
                {
                    try
                    {
                        this.supressLineWidth = true;
                        this.SetLineWidth(value);
                    }
                    finally
                    {
                        this.supressLineWidth = false;
                    }
                }
            }
        }

        public uint Color
        {
            get
            {
                return GetColor();
            }
            set
            {
                if (!this.supressColor)
                {
                    try
                    {
                        this.supressColor = true;
                        this.SetColor(value);
                    }
                    finally
                    {
                        this.supressColor = false;
                    }
                }
            }
        }

        private SmartNumericValue<int> GetX()
        {
            // Returns null with no data objects, so the view shows no value rather than zero.
            if (this.DataObjectsInternal == null)
                return null;

            // The boxed value is unboxed as int first and then converted to
            // SmartNumericValue<int>. Unboxing succeeds only if the boxed type is exactly int; a
            // boxed long throws InvalidCastException, and a null result throws
            // NullReferenceException.
            return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // The value is written before notification is raised, so a listener that reads X again
            // through GetX sees the new value.
            this.SetDataObjectPropertyValue(nameof(X), newValue);
            this.OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (this.DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Y), newValue);
            this.OnPropertyChanged(nameof(Y));
        }

        private TRotationBy90 GetRotation()
        {
            // Without data objects this reports eRotate0 instead of null, because the enum type
            // has no empty state.
            if (this.DataObjectsInternal == null)
                return Rt_Schematic.TRotationBy90.eRotate0;

            return (TRotationBy90)this.GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Rotation), newValue);
            this.OnPropertyChanged(nameof(Rotation));
        }

        private TIeeeSymbol GetSymbol()
        {
            // eNoSymbol is the fallback when there is nothing to read.
            if (this.DataObjectsInternal == null)
                return TIeeeSymbol.eNoSymbol;

            return (TIeeeSymbol)this.GetDataObjectPropertyValue(nameof(Symbol));
        }

        private void SetSymbol(TIeeeSymbol newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Symbol), newValue);
            this.OnPropertyChanged(nameof(Symbol));
        }

        private SmartNumericValue<int> GetScaleFactor()
        {
            // Same null fallback and int unboxing rule as GetX, applied to the ScaleFactor key.
            if (this.DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue(nameof(ScaleFactor));
        }

        private void SetScaleFactor(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue(nameof(ScaleFactor), newValue);
            this.OnPropertyChanged(nameof(ScaleFactor));
        }

        private TSize GetLineWidth()
        {
            // default(TSize) is the all-zero value of that type and stands in when no data objects
            // are set.
            if (this.DataObjectsInternal == null)
                return default(TSize);

            return (TSize)this.GetDataObjectPropertyValue(nameof(LineWidth));
        }

        private void SetLineWidth(TSize newValue)
        {
            this.SetDataObjectPropertyValue(nameof(LineWidth), newValue);
            this.OnPropertyChanged(nameof(LineWidth));
        }

        private uint GetColor()
        {
            // Zero is returned when nothing is set, so it cannot be told apart from a stored color
            // whose value is zero.
            if (this.DataObjectsInternal == null)
                return 0;

            // The boxed value must be exactly uint to unbox; a boxed int throws
            // InvalidCastException.
            return (uint)this.GetDataObjectPropertyValue(nameof(Color));
        }

        private void SetColor(uint newValue)
        {
            // The write comes before notification, as in every Set method here, so a property
            // re-read during the change event returns the new color.
            this.SetDataObjectPropertyValue(nameof(Color), newValue);
            this.OnPropertyChanged(nameof(Color));
        }
    }
}
