// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Utility.Value: a number or a number with a length unit, kept as the text it was given.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Ansys.Ansoft.Edb.Utility
{
    public class Value
    {
        private readonly string text;

        public Value(string text)
        {
            this.text = text ?? "0";
        }

        public static implicit operator Value(string text) => new Value(text);
        public static implicit operator Value(double v) => new Value(v.ToString(CultureInfo.InvariantCulture));

        /// <summary>The value in SI units: lengths in metres ("10mil" is 0.000254), plain numbers as they are.</summary>
        public double ToDouble()
        {
            var match = Regex.Match(text.Trim(), @"^([-+0-9.eE]+)\s*(mil|mm|um|m)?$");
            if (!match.Success)
                throw new FormatException("Not a value: " + text);
            double number = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            switch (match.Groups[2].Value)
            {
                case "mil": return number * 2.54e-5;
                case "mm": return number * 1e-3;
                case "um": return number * 1e-6;
                default: return number;
            }
        }

        public override string ToString() => text;
    }
}
