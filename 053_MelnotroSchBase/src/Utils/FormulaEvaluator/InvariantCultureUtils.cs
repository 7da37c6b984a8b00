/*
 * Parses and formats doubles with the invariant culture, so '.' is the decimal point and ',' the
 * thousands separator whatever the machine's locale.
 */
using System.Globalization;

namespace Melnotro.Sch.Base.Utils.FormulaEvaluator
{
    internal static class InvariantCultureUtils
    {
        public static readonly CultureInfo InvariantCulture = CultureInfo.InvariantCulture;

        public static bool TryParseDouble(string value, out double result)
        {
            // Trailing signs are accepted, so 5- parses as -5; currency symbols and parentheses
            // are not.
            return double.TryParse(
                value, 
                NumberStyles.AllowLeadingSign 
                | NumberStyles.AllowLeadingWhite 
                | NumberStyles.AllowDecimalPoint 
                | NumberStyles.AllowExponent 
                | NumberStyles.AllowThousands 
                | NumberStyles.AllowTrailingSign 
                | NumberStyles.AllowTrailingWhite,
                InvariantCulture, 
                out result);
        }

        public static string ToInvariantString(double value)
        {
            return value.ToString(InvariantCulture);
        }
    }
}
