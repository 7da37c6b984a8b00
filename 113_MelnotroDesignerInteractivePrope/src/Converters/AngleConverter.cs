/*
 * Formats an angle as text with three decimals and parses edited text back as a WPF value
 * converter. The typed Convert and TryConvertBack overloads hold the logic, and the
 * IValueConverter members wrap them.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters
{
	public class AngleConverter : IValueConverter
	{
		// Disables getting of decimal separator according to default culture
		private static readonly CultureInfo FormatProvider = new(CultureInfo.InvariantCulture.LCID)
		{
			NumberFormat = new NumberFormatInfo
			{
				CurrencyDecimalSeparator = ".",
				NumberDecimalDigits = 3
			}
		};

		/// <summary>
		/// A value that is not a double gives null, and a parameter that is not a DoubleStyles
		/// falls back to NumericUpDown.
		/// </summary>
		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			double doubleValue;
			if (value is double)
				doubleValue = (double)value;
			else
				return null;

			var doubleStyle = (parameter is DoubleStyles) ? (DoubleStyles)parameter : DoubleStyles.NumericUpDown;
			return Convert(doubleValue, doubleStyle);
		}

		public string Convert(double doubleValue, DoubleStyles styles)
		{
			// Zero is special: TextBox style shows an empty box and other styles show "0.000".
			// Other values get three decimals, so 12.5 becomes "12.500".
			if (doubleValue == 0)
			{
				if (styles == DoubleStyles.TextBox)
					return string.Empty;

				return "0.000";
			}

			return string.Format(FormatProvider, "{0:N}", doubleValue);
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			string text = value as string;
			double result;
			// A failed parse is ignored, so unparsable or non-string input yields 0.
			TryConvertBack(text, out result);
			return result;
		}

		public bool TryConvertBack(string value, out double result)
		{
			// Commas become dots so "12,5" parses as 12.5, and null or empty text counts as a
			// valid 0.
			value = value?.Replace(",", ".");

			if (string.IsNullOrEmpty(value))
			{
				result = 0;
				return true;
			}

			return double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
		}
	}
}
