/*
 * Shows a byte as a percentage string and parses it back, also serving as a validation rule that
 * reports the same parse outcome.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ValidationResult = System.Windows.Controls.ValidationResult;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters
{
	public class BytePercentageConvertor : ValidationRule, IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A value of 50 is shown as "50%".
			return string.Format("{0}%", value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			byte result;
			string errorMessage;
			// A failed parse returns UnsetValue so no value is written to the source.
			if (!TryConvertBack(value.ToString(), out result, out errorMessage))
				return DependencyProperty.UnsetValue;

			return result;
		}

		#endregion
		#region ValidationRule Members

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			string message;
			byte res;
			return new ValidationResult(TryConvertBack(value.ToString(), out res, out message), message);
		}

		#endregion

		/// <summary>
		/// Trailing spaces and percent signs are stripped before byte parsing, so "50 %" gives 50
		/// while "256%" or "-1" fail as outside 0 to 255.
		/// </summary>
		public bool TryConvertBack(string value, out byte result, out string errorMessage)
		{
			errorMessage = null;
			// Trim whitespace and (%) char.
			if (byte.TryParse(value.TrimEnd(' ', '%'), out result))
				return true;

			errorMessage = "The input value is invalid";
			return false;
		}
	}
}
