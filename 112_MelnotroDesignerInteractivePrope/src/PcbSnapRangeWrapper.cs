/*
 * Wraps a snap-range value and formats it by its kind. A Multiplier is shown as a multiple of the
 * snap grid. A Default or Fixed value is a length, shown in the data object's current measurement
 * system or in a fixed one chosen at construction. Two wrappers are equal when both the value and
 * the kind match.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbSnapRangeWrapper : MeasurementWrapper
    {

        /// <summary>
        /// Used only for the Fixed kind.
        /// </summary>
        private MeasurementSystem measurementSystem;

        private LengthValueConverter converter = new LengthValueConverter();

        public PcbSnapRangeWrapper(object wrappedObject, PcbSnapRangeType type, MeasurementSystem measurementSystem, IMeasurementSystemProvider pcbDataObject)
            : base(wrappedObject, pcbDataObject)
        {
            this.measurementSystem = measurementSystem;
            Type = type;
        }

        /// <summary>
        /// This form has no measurement provider and is always a Multiplier, whose text needs no
        /// measurement system.
        /// </summary>
        public PcbSnapRangeWrapper(object wrappedObject)
            : base(wrappedObject, null)
        {
            Type = PcbSnapRangeType.Multiplier;
        }

        public object Value
        {
            get
            {
                return WrappedObject;
            }

            set
            {
                // Changing Value changes GetHashCode, so a wrapper must not be changed while it
                // sits in a hashed collection.
                WrappedObject = value;
                NotifyPropertyChanged("Value");
            }
        }

        public PcbSnapRangeType Type { get; }

        private MeasurementSystem GetMeasurementSystem()
        {
            switch (Type)
            {
                case PcbSnapRangeType.Default: return DataObject.MeasurementSystem;
                case PcbSnapRangeType.Fixed: return measurementSystem;
            }

            // Reached for a Multiplier, which has no measurement system, or for an unknown kind.
            throw new UnexpectedCaseException();
        }

        public override string ToString()
        {
            // The method is passed as a delegate, so it is called only for Default and Fixed, and
            // a Multiplier never reaches its throw.
            return ToString(GetMeasurementSystem);
        }

        public string ToString(MeasurementSystem targetMeasurementSystem)
        {
            // Formats Default and Fixed lengths in targetMeasurementSystem instead of their own
            // system; Multiplier text is unchanged.
            return ToString(() => targetMeasurementSystem);
        }
        private string ToString(Func<MeasurementSystem> getMeasurementSystem)
        {
            switch (Type)
            {
                // A value of 2 gives "2x Snap Grid".
                case PcbSnapRangeType.Multiplier: return $"{Value}x Snap Grid";
                case PcbSnapRangeType.Default:
                case PcbSnapRangeType.Fixed: return (string)converter.Convert(Value, getMeasurementSystem());
            }

            throw new UnexpectedCaseException();
        }

        protected bool Equals(PcbSnapRangeWrapper other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Value is an object, so it is compared with Equals; == would compare references and
            // boxed numbers with the same value would not be equal.
            return object.Equals(Value, other.Value) && Type == other.Type;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PcbSnapRangeWrapper);
        }

        public override int GetHashCode()
        {
            // Mixes the value's hash with the kind; a null value counts as 0.
            return ((Value?.GetHashCode() ?? 0) * 397) ^ (int) Type;
        }
    }
}
