// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.ElectricResistanceValue.
using System;

namespace Melnotro.Data.Dimensional
{
    public struct ElectricResistanceValue : IDimValue, IEquatable<ElectricResistanceValue>
    {
        public ElectricResistanceValue(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static bool operator ==(ElectricResistanceValue a, ElectricResistanceValue b) => a.Equals(b);

        public static bool operator !=(ElectricResistanceValue a, ElectricResistanceValue b) => !a.Equals(b);

        public bool Equals(ElectricResistanceValue other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is ElectricResistanceValue other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
