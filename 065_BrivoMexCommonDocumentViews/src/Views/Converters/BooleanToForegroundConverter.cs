/*
 * Maps a bool to TrueBrush or FalseBrush for a foreground binding; the value must be a bool,
 * because the unboxing cast throws on null or any other type.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BrivoMex.Common.DocumentViews.Views.Converters
{
    public class BooleanToForegroundConverter : IValueConverter
    {
        public Brush TrueBrush { get; set; }
        public Brush FalseBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(bool)value)
            {
                return FalseBrush;
            }

            return TrueBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way use is supported; a binding that writes back throws here.
            throw new NotImplementedException();
        }
    }
}
