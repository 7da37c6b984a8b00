// Stand-in for the host BOM engine's Melnotro.BOM.Schema.BomParameter: holds a value and compares by it.
using System;
using System.Globalization;

namespace Melnotro.BOM.Schema
{
    public class BomParameter : IBomParameter, IComparable<IBomParameter>
    {
        public BomParameter(string name, object value, BomParameterSource source = BomParameterSource.Component)
        {
            Name = name;
            Value = value;
            Source = source;
        }

        public string Name { get; }

        public object Value { get; }

        public BomParameterSource Source { get; }

        public BomParameterType Type => Value is double || Value is float || Value is decimal ? BomParameterType.Float
            : Value is int || Value is long || Value is uint ? BomParameterType.Integer : BomParameterType.String;

        public string StrValue => Convert.ToString(Value, CultureInfo.InvariantCulture) ?? string.Empty;

        public bool IsDefaultValue => Value == null;

        public int CompareTo(IBomParameter other) =>
            Type != BomParameterType.String && other.Type != BomParameterType.String
                ? Convert.ToDouble(Value).CompareTo(Convert.ToDouble(other.Value))
                : string.Compare(StrValue, other.StrValue, StringComparison.CurrentCulture);
    }
}
