/*
 * Shows an area value as text in the current measurement system and parses edited text back,
 * acting both as a two-input multi-binding converter and as a validation rule. Convert stores the
 * MeasurementSystem from its second input in a field, and ConvertBack and Validate reuse that
 * field, so a Convert must run first for parsing to use the right units. A parameter string picks
 * how a zero is shown, and the reverse path maps the same placeholder texts back to zero.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Binding = System.Windows.Data.Binding;
using ValidationResult = System.Windows.Controls.ValidationResult;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters
{
	public class AreaConverter : ValidationRule, IMultiValueConverter
	{
		public const string AutoValue = "Auto";
		public const string ParameterZeroAsEmpty = "ZeroAsEmpty";
		public const string ParameterZeroAsAuto = "ZeroAsAuto";
		public const string ParameterZeroAsNA = "ZeroAsNA";

		private readonly AreaValueConverter areaValueConverter;
		private MeasurementSystem measurementSystem;

		public AreaConverter()
		{
			areaValueConverter = new AreaValueConverter();
		}

		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Length < 2)
				throw new Exception("AreaConverter used incorrectly");

			// An unset input from either binding passes through as unset instead of being treated
			// as an error.
			if (values[0] == DependencyProperty.UnsetValue)
				return DependencyProperty.UnsetValue;

			if (values[1] == DependencyProperty.UnsetValue)
				return DependencyProperty.UnsetValue;

			if (!(values[1] is MeasurementSystem))
				throw new Exception("AreaConverter used incorrectly");

			measurementSystem = (MeasurementSystem)values[1];

			var value = values[0];

			// Equals(value, 0) compares with a boxed int, so only an int zero matches. The Auto
			// and N/A modes also match a default SmartNumericValue of int or double.
			if (Equals(parameter, ParameterZeroAsEmpty) && Equals(value, 0))
			{
				return string.Empty;
			}

			if (Equals(parameter, ParameterZeroAsAuto) &&
				(Equals(value, 0) ||
				Equals(value, new SmartNumericValue<int>()) ||
				Equals(value, new SmartNumericValue<double>())))
			{
				return AutoValue;
			}

			if (Equals(parameter, ParameterZeroAsNA) &&
				(Equals(value, 0) ||
				Equals(value, new SmartNumericValue<int>()) ||
				Equals(value, new SmartNumericValue<double>())))
			{
				return "N/A";
			}

			return areaValueConverter.Convert(values[0], measurementSystem);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			string errorMessage;
			// On failure the converter's message is rethrown as a plain Exception.
			if (TryConvertBack(value, parameter, out var result, out errorMessage))
				return result;

			throw new Exception(errorMessage);
		}

		#endregion
		#region ValidationRule Members

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			string message;
			object[] outValues;
			// Validation passes no parameter, so the Auto text is not mapped to zero here.
			return new ValidationResult(TryConvertBack(value, null, out outValues, out message), message);
		}

		private bool TryConvertBack(object value, object parameter, out object[] result, out string errorMessage)
		{
			try
			{
				var stringValue = value as string;
				if (string.IsNullOrEmpty(stringValue))
				{
					// Empty text yields zero, a DoNothing second value and false as the third
					// value, while parsed text yields true there instead.
					result = new object[] { 0, Binding.DoNothing, false };
					errorMessage = null;
					return true;
				}

				if (string.Equals(stringValue, "N/A", StringComparison.OrdinalIgnoreCase))
				{
					value = 0.ToString();
				}

				if ((Equals(parameter, ParameterZeroAsAuto) && string.Equals(stringValue, AutoValue, StringComparison.OrdinalIgnoreCase))
				    || (Equals(parameter, ParameterZeroAsAuto) && string.IsNullOrEmpty(stringValue)))
				{
					value = 0.ToString();
				}


				result = new object[] { areaValueConverter.ConvertBack(value, measurementSystem), Binding.DoNothing, true };
				errorMessage = null;
				return true;
			}
			catch (Exception e)
			{
				// Any exception from parsing becomes three unset values plus the exception's
				// message.
				result = new[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
				errorMessage = e.Message;
				return false;
			}
		}

		#endregion
	}
}
