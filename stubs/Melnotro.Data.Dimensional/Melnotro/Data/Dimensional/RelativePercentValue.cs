// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.RelativePercentValue.
using System;

namespace Melnotro.Data.Dimensional
{
    public struct RelativePercentValue : IDimValue, IEquatable<RelativePercentValue>
    {
        public RelativePercentValue(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static bool operator ==(RelativePercentValue a, RelativePercentValue b) => a.Equals(b);

        public static bool operator !=(RelativePercentValue a, RelativePercentValue b) => !a.Equals(b);

        public bool Equals(RelativePercentValue other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is RelativePercentValue other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
