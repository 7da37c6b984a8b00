/*
 * One-way WPF converter that turns a System.Drawing.Icon into a BitmapSource, returning null for
 * null or any other value type.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
namespace GalroZo.UI.Convertes
{
    public class IconToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icon = value as Icon;
            if (icon == null)
                return null;

            // Int32Rect.Empty takes the whole icon.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Throws, so bind it one way only.
			throw new NotSupportedException();
		}
    }
}
