// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.ElectricInductancePerUnitLengthValue.
using System;

namespace Melnotro.Data.Dimensional
{
    public struct ElectricInductancePerUnitLengthValue : IDimValue, IEquatable<ElectricInductancePerUnitLengthValue>
    {
        public ElectricInductancePerUnitLengthValue(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static bool operator ==(ElectricInductancePerUnitLengthValue a, ElectricInductancePerUnitLengthValue b) => a.Equals(b);

        public static bool operator !=(ElectricInductancePerUnitLengthValue a, ElectricInductancePerUnitLengthValue b) => !a.Equals(b);

        public bool Equals(ElectricInductancePerUnitLengthValue other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is ElectricInductancePerUnitLengthValue other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
