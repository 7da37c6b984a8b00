// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.LengthValue.
using System;

namespace Melnotro.Data.Dimensional
{
    /// <summary>A length in one unit; sums, comparisons and equality work across units.</summary>
    public struct LengthValue : IDimValue, IEquatable<LengthValue>, IComparable<LengthValue>
    {
        public LengthValue(double value, LengthUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; }

        public LengthUnit Unit { get; }

        private double Microns => Value * MicronsPer(Unit);

        private static double MicronsPer(LengthUnit unit)
        {
            switch (unit)
            {
                case LengthUnit.Mil: return 25.4;
                case LengthUnit.Millimeter: return 1000;
                default: return 1;
            }
        }

        public LengthValue ConvertTo(LengthUnit unit) => new LengthValue(Microns / MicronsPer(unit), unit);

        public static LengthValue operator +(LengthValue a, LengthValue b) => new LengthValue(a.Value + b.ConvertTo(a.Unit).Value, a.Unit);

        public static LengthValue operator *(LengthValue a, double factor) => new LengthValue(a.Value * factor, a.Unit);

        public static LengthValue operator *(double factor, LengthValue a) => a * factor;

        public static bool operator >(LengthValue a, LengthValue b) => a.CompareTo(b) > 0;

        public static bool operator <(LengthValue a, LengthValue b) => a.CompareTo(b) < 0;

        public static bool operator ==(LengthValue a, LengthValue b) => a.Equals(b);

        public static bool operator !=(LengthValue a, LengthValue b) => !a.Equals(b);

        public int CompareTo(LengthValue other) => Microns.CompareTo(other.Microns);

        public bool Equals(LengthValue other) => Math.Abs(Microns - other.Microns) < 1e-9;

        public override bool Equals(object obj) => obj is LengthValue other && Equals(other);

        public override int GetHashCode() => Math.Round(Microns, 6).GetHashCode();

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + Unit;
    }
}
