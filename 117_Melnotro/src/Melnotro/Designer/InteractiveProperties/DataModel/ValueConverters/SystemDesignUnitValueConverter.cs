/*
 * Formats numeric property values as text with a measurement-unit suffix, and parses edited text
 * back into a double. Convert needs a MeasurementSystem parameter. It passes UnsetValue through
 * unchanged. ConvertBack removes letters and slashes, accepts a comma as the decimal separator,
 * and returns 0 for blank input.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;

namespace Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters
{
    public class SystemDesignUnitValueConverter : IPresenterValueConverter
    {
        public object Convert(object value, object parameter)
        {
            if (parameter is not MeasurementSystem)
            {
                throw new System.Exception("SystemDesignUnitValueConverter used incorrectly");
            }

            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var measurementSystem = (MeasurementSystem)parameter;

            var unit = Converter.GetMeasurementUnitName(measurementSystem);
            // "0.###" keeps up to three decimals and drops trailing zeros, so 1.23456 shows as
            // "1.235" in Metric and "1.23" otherwise, and 2.5 stays "2.5".
            var digitsFormatString = measurementSystem == MeasurementSystem.Metric ? "0.###" : "0.##";
            // Values that are not IFormattable fall back to their own ToString inside the
            // interpolation.
            return $"{(value as IFormattable)?.ToString(digitsFormatString, CultureInfo.InvariantCulture) ?? value}{unit}";
        }

        public object ConvertBack(object value, object parameter)
        {
            var cleaned = new Regex("[a-zA-Z/]").Replace(value as string, string.Empty);
            cleaned = cleaned.Trim(' ');

            if (string.IsNullOrEmpty(cleaned) || string.IsNullOrWhiteSpace(cleaned))
            {
                return 0;
            }

            // Example: "12,5mm" becomes "12,5" once the letters are stripped, then "12.5", which
            // parses to 12.5 under the invariant culture.
            cleaned = cleaned.Replace(",", ".");

            if (double.TryParse(cleaned, NumberStyles.Any, CultureInfo.InvariantCulture, out double d))
            {
                return d;
            }

            throw new System.Exception($"The Value '{value}' is invalid.");
        }
    }
}
