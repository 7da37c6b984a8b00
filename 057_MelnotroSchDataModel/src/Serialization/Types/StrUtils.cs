using System.Globalization;
using System.Linq;

namespace Melnotro.Sch.DataModel.Serialization.Types
{
    /// <summary>
    /// Text helpers of the stored records: "|"-separated Name=Value parameter strings, and the
    /// checks and formats of values written into them.
    /// </summary>
    public static class StrUtils
    {
        /// <summary>
        /// Sets Name=Value in the parameter string, replacing the value the name already has.
        /// </summary>
        public static void SetParameterValue(ref string parameters, string name, string value)
        {
            DXP.Utils.SetParamterValue(ref parameters, name, value);
        }

        /// <summary>
        /// True when a character lies outside the single-byte range, so the text does not fit a
        /// single-byte field.
        /// </summary>
        public static bool HasNonAnsiSymbols(string value)
        {
            return value != null && value.Any(c => c > 255);
        }

        /// <summary>
        /// A delay in the invariant culture, so the stored text reads back the same anywhere.
        /// </summary>
        public static string DelayToString(double delay)
        {
            return delay.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
