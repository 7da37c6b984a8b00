/*
 * Shows a non-negative ratio as text with an x suffix, such as 2.5x, and parses such text back to
 * a double. Validate runs the same parsing and reports its exception message.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Melnotro.PCB.DocumentViews.Converters
{
    public class RatioValueConverter : ValidationRule, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                var doubleValue = (double) value;
                // Values within Double.Epsilon of zero, and any input that is not a double, print
                // as "0x".
                if (Math.Abs(doubleValue) < Double.Epsilon)
                {
                    return "0x";
                }

                // Rounds to three decimals in the current culture, then turns a decimal comma into
                // a dot: 1.23456 becomes "1.235x".
                return $"{Math.Round(doubleValue, 3).ToString().Replace(',', '.')}x";
            }

            return "0x";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws FormatException on bad input rather than returning a failure value.
            return this.ConvertBackImpl(value);
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string errorMessage;

            return new ValidationResult(TryConvertBack(value, out errorMessage), errorMessage);
        }

        private bool TryConvertBack(object value, out string errorMessage)
        {
            try
            {
                this.ConvertBackImpl(value);
                errorMessage = null;
                return true;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                return false;
            }
        }

        private object ConvertBackImpl(object value)
        {
            var s = value as string;

            if (string.IsNullOrEmpty(s))
            {
                throw new FormatException("The input value cannot be empty");
            }

            if (!string.IsNullOrEmpty(s))
            {
                // Strips every lowercase x, so "2,5x" becomes "2.5"; an uppercase X stays and
                // makes parsing fail.
                s = s.Replace(",", ".")?.Replace("x", string.Empty);

                double measurementSystemValue;
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out measurementSystemValue))
                {
                    // Zero is allowed; only negative ratios get this message.
                    if (measurementSystemValue < 0)
                    {
                        throw new FormatException("The input value can not be negative");
                    }
                    return measurementSystemValue;
                }
            }

            throw new FormatException("The input value is invalid");
        }
    }
}
