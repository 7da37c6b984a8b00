/*
 * Converts a bool to 1 for true or 0 for false, and converts back by testing whether a
 * TransientIntervalType value is Period; both directions cast without checking the input type.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrivoMex.Common.DocumentViews.Views.Converters
{
    public class TransientIntervalTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? 1 : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((TransientIntervalType)value) == TransientIntervalType.Period;
        }
    }
}
