using System.Globalization;
using System.Text.RegularExpressions;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;

/// <summary>
/// Rewrites every number that carries a length unit (mil, mm, cm, in) as the bare number in the
/// given measurement system, so that a typed expression such as "1mm+2mil" can be evaluated.
/// </summary>
public static class ValueToActualValueMeasurementConverter
{
    private static readonly Regex NumberWithUnit = new Regex(@"(?<digit>\d*\.?\d+)\s*(?<unit>mils|mil|mms|mm|cm|in)\b", RegexOptions.IgnoreCase);

    public static string Convert(string value, MeasurementSystem measurementSystem)
    {
        if (string.IsNullOrEmpty(value))
            return value;

        return NumberWithUnit.Replace(value, match =>
        {
            var number = decimal.Parse(match.Groups["digit"].Value, CultureInfo.InvariantCulture);
            var unit = match.Groups["unit"].Value.ToLowerInvariant();
            // Centimetres and inches are first brought to millimetres and mils.
            if (unit == "cm")
                number *= 10;
            else if (unit == "in")
                number *= 1000;
            var from = unit.StartsWith("mil") || unit == "in" ? MeasurementSystem.Imperial : MeasurementSystem.Metric;
            return Converter.ConvertBetweenMeasurementSystems(number, from, measurementSystem).ToString(CultureInfo.InvariantCulture);
        });
    }
}
