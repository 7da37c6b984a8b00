/*
 * Maps a bool to a grid row height: true gives a pixel height taken from the int converter
 * parameter, false collapses the row to zero, and converting back returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters
{
	public class BoolToGridRowHeightConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var propertyPaneHeight = (int)parameter;
			return (bool)value ? new GridLength(propertyPaneHeight, GridUnitType.Pixel) : new GridLength(0);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
