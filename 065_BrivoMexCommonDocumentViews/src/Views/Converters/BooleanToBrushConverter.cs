/*
 * Maps a bool to one of two configured solid brushes for bindings: true gives TrueValue, while
 * false, null or any non-bool value gives FalseValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BrivoMex.Common.DocumentViews.Views.Converters
{
    public class BooleanToBrushConverter : IValueConverter
    {
        public SolidColorBrush TrueValue { get; set; }
        public SolidColorBrush FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool && (bool)value) ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue tells the binding that no value is produced, so nothing is written back
            // to the source.
            return DependencyProperty.UnsetValue;
        }
    }
}
