// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.ElectricCapacitancePerUnitLengthValue.
using System;

namespace Melnotro.Data.Dimensional
{
    public struct ElectricCapacitancePerUnitLengthValue : IDimValue, IEquatable<ElectricCapacitancePerUnitLengthValue>
    {
        public ElectricCapacitancePerUnitLengthValue(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static bool operator ==(ElectricCapacitancePerUnitLengthValue a, ElectricCapacitancePerUnitLengthValue b) => a.Equals(b);

        public static bool operator !=(ElectricCapacitancePerUnitLengthValue a, ElectricCapacitancePerUnitLengthValue b) => !a.Equals(b);

        public bool Equals(ElectricCapacitancePerUnitLengthValue other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is ElectricCapacitancePerUnitLengthValue other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
