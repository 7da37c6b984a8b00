/*
 * Maps a bool to an opacity: true gives 1, fully opaque, and false gives 0.25. The value must be a
 * bool, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrivoMex.Common.DocumentViews.Views.Converters
{
    public class BooleanToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? 1d : 0.25d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
