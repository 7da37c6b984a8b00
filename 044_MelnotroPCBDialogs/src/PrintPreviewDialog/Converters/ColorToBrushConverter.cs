/*
 * Converts a Color into a new SolidColorBrush and converts a solid brush back to its Color. Any
 * other value passes through unchanged in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Converters
{
    public class ColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color)
            {
                var color = (Color)value;
                return new SolidColorBrush(color);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a solid brush has a single colour, so any other brush is returned unchanged.
            if (value is SolidColorBrush brush)
            {
                return brush.Color;
            }

            return value;
        }
    }
}
