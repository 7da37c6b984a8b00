// Stand-in for the host's Melnotro.Edp.Classes.Utils.HarnessUnitConverter: harness lengths between internal units (10,000 a mil) and millimetre text.
using System.Globalization;
using Rt_Schematic;

namespace Melnotro.Edp.Classes.Utils
{
    public static class HarnessUnitConverter
    {
        private const string MmSuffix = "mm";

        public static string InternalToHarnessUnitString(long value, THarnessLengthUnit unit)
        {
            return (value * 0.0254 / 10_000).ToString("0.###", CultureInfo.InvariantCulture) + MmSuffix;
        }

        /// <summary>
        /// The value with its unit written out, so that the measurement converter reads it: a value
        /// without a unit takes the default unit.
        /// </summary>
        public static string ConvertToBase(string value, THarnessLengthUnit defaultUnit, out THarnessLengthUnit unit, bool usingDefaultUnit = true)
        {
            unit = defaultUnit;
            var text = (value ?? string.Empty).Trim();
            if (text.Length == 0 || char.IsLetter(text[text.Length - 1]))
            {
                return text;
            }

            return text + MmSuffix;
        }
    }
}
