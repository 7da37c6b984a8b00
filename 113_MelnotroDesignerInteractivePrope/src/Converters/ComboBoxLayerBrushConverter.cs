/*
 * Turns the selected layer entry into a solid brush of that layer's color, while converting back
 * passes the value through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters
{
	public class ComboBoxLayerBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}

			// The value may be a ComboBoxItem wrapping a DecorationData or the DecorationData
			// itself, and its Value must be an ILayerDescriptor.
			var description = value is ComboBoxItem comboBoxItem ? (DecorationData)comboBoxItem.Content : (DecorationData)value;
			return new SolidColorBrush(((ILayerDescriptor)description.Value).LayerColor);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
