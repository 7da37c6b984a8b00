using System.Globalization;

namespace SDKImporter.Common.Tokenize
{
    /// <summary>
    /// One white-space separated word of a line; a missing word is an empty token whose numbers are 0.
    /// </summary>
    internal class Token
    {
        public Token(string value)
        {
            Value = value ?? string.Empty;
        }

        public string Value { get; }

        public int IntValue => GetValueAsInt();

        public int GetValueAsInt()
        {
            int result;
            return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (int)GetValueAsDouble();
        }

        public double GetValueAsDouble()
        {
            double result;
            return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
