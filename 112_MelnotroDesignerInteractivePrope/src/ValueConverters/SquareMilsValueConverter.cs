/*
 * Shows internal area values as rounded text in square units of the measurement system, and parses
 * typed text, which may include arithmetic, back into an internal area held as a double.
 * TryConvertBack wraps ConvertBack so that any failure becomes an error message instead of an
 * exception. -1 marks an unassigned area and is shown as "N/A".
 */
using System;
using System.Windows;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;

using Converter = Melnotro.Designer.InteractiveProperties.Common.Converter;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters
{
    public class SquareMilsValueConverter : IPresenterValueConverter
    {
        public object Convert(object value, object parameter)
        {
            if (parameter is not MeasurementSystem)
            {
                throw new Exception($"{nameof(SquareMilsValueConverter)} used incorrectly");
            }

            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var measurementSystem = (MeasurementSystem)parameter;

            decimal? valueDecimal = System.Convert.ToDecimal(value);

            // Only exactly -1 becomes "N/A"; other negative values are formatted as numbers.
            if (valueDecimal == -1)
            {
                return "N/A";
            }

            var precision = measurementSystem == MeasurementSystem.Metric ? Precision.MMDigits : Precision.MilDigits;
            var formattedValue = ((valueDecimal != null) ? System.Math.Round(Converter.InternalSquareToMeasurementSystem(valueDecimal, measurementSystem).Value, precision) : 0);

            // Rounding and format match the length converter, but a space and "sq." come before
            // the unit name.
            return $"{formattedValue.ToString(measurementSystem == MeasurementSystem.Metric ? Precision.MMDecimalFormat : Precision.MilDecimalFormat, System.Globalization.CultureInfo.InvariantCulture)} sq.{Converter.GetMeasurementUnitName(measurementSystem)}";
        }

        public object ConvertBack(object value, object parameter)
        {
            // The parameter is unboxed without a check, so anything other than a MeasurementSystem
            // throws here.
            var measurementSystem = (MeasurementSystem)parameter;
            string stringValue = value as string;

            if (string.IsNullOrEmpty(stringValue))
            {
                throw new FormatException("The input value cannot be empty");
            }

            if (!string.IsNullOrEmpty(stringValue))
            {
                stringValue = stringValue.ReplaceAdditionalSymbolsSymbols();
                // If the text evaluates as arithmetic, its result replaces it in invariant form;
                // otherwise the text goes on unchanged.
                double? result = MathStringEvaluator.Evaluate(stringValue);
                if (result != null)
                {
                    stringValue = result.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The text and the measurement system are passed by reference, so the conversion
                // below uses whatever system this call leaves in measurementSystem.
                Converter.ParseValueFromString(stringValue, ref measurementSystem, ref stringValue);

                if (string.IsNullOrEmpty(stringValue))
                {
                    return 0D;
                }
                else
                {
                    if (decimal.TryParse(stringValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal decimalResult))
                    {
                        return (double)Converter.MeasurementSystemToInternalSquare(decimalResult, measurementSystem);
                    }
                }
            }

            // Text that cannot be parsed ends here with a plain Exception rather than a
            // FormatException; TryConvertBack still catches it.
            throw new Exception("The input value is invalid");
        }

        public bool TryConvertBack(
            string? value,
            MeasurementSystem measurementSystem,
            out double convertedValue,
            out string? errorMessage)
        {
            convertedValue = 0;
            errorMessage = null;

            try
            {
                // ConvertBack returns a boxed double or throws, so this unboxing holds; on failure
                // convertedValue stays 0.
                convertedValue = (double)ConvertBack(value, measurementSystem);

                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;

                return false;
            }
        }
    }
}
