// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.TemperatureValue.
using System;

namespace Melnotro.Data.Dimensional
{
    public struct TemperatureValue : IDimValue, IEquatable<TemperatureValue>
    {
        public TemperatureValue(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static TemperatureValue Zero { get; } = new TemperatureValue(0);

        public static bool operator ==(TemperatureValue a, TemperatureValue b) => a.Equals(b);

        public static bool operator !=(TemperatureValue a, TemperatureValue b) => !a.Equals(b);

        public bool Equals(TemperatureValue other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is TemperatureValue other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
