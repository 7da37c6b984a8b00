using System;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Converters
{
    public partial class LengthValueConverter
    {
        /// <summary>
        /// Splits a unit suffix off the text: "10mil" gives 10 in imperial units, "0.5 mm" gives 0.5
        /// in metric units. False when the text ends in neither unit, leaving both values as they were.
        /// </summary>
        protected static bool ParseValueFromString(string text, ref TUnit measurementSystem, ref string value)
        {
            var trimmed = text.Trim();
            foreach (var unit in new[] { TUnit.eMetric, TUnit.eImperial })
            {
                var suffix = unit == TUnit.eMetric ? "mm" : "mil";
                if (trimmed.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                {
                    measurementSystem = unit;
                    value = trimmed.Substring(0, trimmed.Length - suffix.Length).Trim();
                    return true;
                }
            }

            return false;
        }
    }
}
