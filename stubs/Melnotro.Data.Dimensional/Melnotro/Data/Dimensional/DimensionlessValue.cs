// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.DimensionlessValue.
using System;

namespace Melnotro.Data.Dimensional
{
    public struct DimensionlessValue : IDimValue, IEquatable<DimensionlessValue>
    {
        public DimensionlessValue(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public DimensionlessValue(double value, DimensionlessUnit unit) : this(value)
        {
        }

        public static explicit operator double(DimensionlessValue value) => value.Value;

        public static explicit operator DimensionlessValue(double value) => new DimensionlessValue(value);

        public static bool operator ==(DimensionlessValue a, DimensionlessValue b) => a.Equals(b);

        public static bool operator !=(DimensionlessValue a, DimensionlessValue b) => !a.Equals(b);

        public bool Equals(DimensionlessValue other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is DimensionlessValue other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
