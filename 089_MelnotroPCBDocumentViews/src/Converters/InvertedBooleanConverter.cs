/*
 * Negates a boolean in both directions for bindings that need the opposite of a flag. Any value
 * that is not a bool, null included, yields false either way instead of an error.
 */
using System;
using System.Windows.Data;

namespace Melnotro.PCB.DocumentViews.Converters
{
    public class InvertedBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                var boolValue = (bool)value;

                return !boolValue;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                var boolValue = (bool)value;

                return !boolValue;
            }

            return false;
        }
    }
}
