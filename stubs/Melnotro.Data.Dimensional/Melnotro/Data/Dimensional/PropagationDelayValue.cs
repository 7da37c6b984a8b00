// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.PropagationDelayValue.
using System;

namespace Melnotro.Data.Dimensional
{
    public struct PropagationDelayValue : IDimValue, IEquatable<PropagationDelayValue>
    {
        public PropagationDelayValue(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static bool operator ==(PropagationDelayValue a, PropagationDelayValue b) => a.Equals(b);

        public static bool operator !=(PropagationDelayValue a, PropagationDelayValue b) => !a.Equals(b);

        public bool Equals(PropagationDelayValue other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is PropagationDelayValue other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
