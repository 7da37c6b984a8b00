/*
 * Turns internal integer lengths into rounded text with a unit for the chosen measurement system,
 * and turns typed text back into internal lengths. ConvertBack does the parsing: it normalizes the
 * text, evaluates arithmetic, and returns a SmartNumericValue<int> that holds either a fixed value
 * or a calculated one with a PCBUnitValuePostConverter. Both TryConvertBack overloads wrap
 * ConvertBack, resolve the result against each current value through GetNewValue, and turn any
 * exception into an error message. The largest int or long value marks a length as unassigned and
 * is shown as "N/A".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

using Converter = Melnotro.Designer.InteractiveProperties.Common.Converter;
using ValueConvertingHelper = Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters.ValueToActualValueMeasurementConverter;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters
{
    public class LengthValueConverter : IPresenterValueConverter, IValueFormatter
    {
        /// <summary>
        /// If the converted expression text still contains this marker, it is kept as a calculated
        /// value instead of being parsed as a plain number.
        /// </summary>
        private const string ExpressionSymbol = "!";
        /// <summary>
        /// Text matching either entry, in any letter case, becomes the int.MaxValue sentinel, which
        /// Convert shows as "N/A" again, so the sentinel round-trips.
        /// </summary>
        private readonly HashSet<string> synonymsNa = new(["N/A", "na"], StringComparer.OrdinalIgnoreCase);

        public object Convert(object value, object parameter)
        {
            if (parameter is not MeasurementSystem)
            {
                throw new Exception($"{nameof(LengthValueConverter)} is used incorrectly");
            }

            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var measurementSystem = (MeasurementSystem)parameter;

            long? valueLong = System.Convert.ToInt64(value);

            // A value counts as unassigned only when it equals the maximum of its own width: an
            // int or SmartNumericValue<int> at int.MaxValue, or a long or SmartNumericValue<long>
            // at long.MaxValue. So int.MaxValue held in a long is formatted as a number.
            if ((value is SmartNumericValue<int> && valueLong == int.MaxValue)
                || (value is SmartNumericValue<long> && valueLong == long.MaxValue)
                || ((value is int && valueLong == int.MaxValue) || (value is long && valueLong == long.MaxValue)))
            {
                return "N/A";
            }

            // Metric and non-metric use their own digit counts and formats. The value is rounded
            // to those digits and written with the invariant culture, so the separator is always a
            // dot. The unit name follows with no space.
            var precision = measurementSystem == MeasurementSystem.Metric ? Precision.MMDigits : Precision.MilDigits;
            var formattedValue = Math.Round(Converter.InternalToMeasurementSystem(valueLong, measurementSystem)!.Value, precision);
            return $@"{formattedValue.ToString(
                measurementSystem == MeasurementSystem.Metric ? Precision.MMDecimalFormat : Precision.MilDecimalFormat, 
                CultureInfo.InvariantCulture
            )}{Converter.GetMeasurementUnitName(measurementSystem)}";
        }

        /// <summary>
        /// The text of a length in the given measurement system, as the object form gives it.
        /// </summary>
        public string Convert(int value, MeasurementSystem measurementSystem) => (string)Convert((object)value, (object)measurementSystem);

        /// <summary>
        /// The text of a boxed length, such as a rule limit held as a ValueType, in the given measurement system.
        /// </summary>
        public string Convert(ValueType value, MeasurementSystem measurementSystem) => (string)Convert((object)value, (object)measurementSystem);

        public object ConvertBack(object value, object parameter)
        {
            if (parameter is not MeasurementSystem)
            {
                throw new Exception($"{nameof(LengthValueConverter)} is used incorrectly");
            }

            var measurementSystem = (MeasurementSystem)parameter;
            string stringValue = value as string;

            if (string.IsNullOrEmpty(stringValue))
            {
                throw new FormatException("The input value cannot be empty");
            }

            if (synonymsNa.Contains(stringValue))
            {
                return new SmartNumericValue<int>(int.MaxValue);
            }

            if (!string.IsNullOrEmpty(stringValue))
            {
                // Commas become dots, so "1,5" parses as 1.5 under the invariant culture used
                // below.
                stringValue = stringValue.Replace(",", ".");
                var newStringValue = stringValue;
                // The text goes through the measurement helper for this system and is then
                // evaluated as arithmetic. If evaluation succeeds, the result replaces the text in
                // invariant form so the decimal parse below can read it.
                double? result = MathStringEvaluator.Evaluate(ValueConvertingHelper.Convert(stringValue, measurementSystem));
                if (result != null)
                {
                    newStringValue = result.Value.ToString(CultureInfo.InvariantCulture);
                }

                // A calculated value is computed later, against each current value, in
                // GetNewValue.
                if (newStringValue.Contains(ExpressionSymbol))
                {
                    return new SmartNumericValue<int>(newStringValue, new PCBUnitValuePostConverter(measurementSystem));
                }
                else if (string.IsNullOrEmpty(newStringValue))
                {
                    return new SmartNumericValue<int>(0);
                }
                else
                {
                    if (decimal.TryParse(newStringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal decimalResult))
                    {
                        try
                        {
                            // Any failure in the conversion to internal units or in the int cast
                            // is rethrown as a FormatException with a generic message, which
                            // TryConvertBack passes on as its error text.
                            return new SmartNumericValue<int>((int)Converter.MeasurementSystemToInternal(decimalResult, measurementSystem)!);
                        }
                        catch
                        {
                            throw new FormatException("The input value is invalid");
                        }                        
                    }
                }
            }

            throw new FormatException("The input value is invalid");
        }

        public string FormatValue(SmartNumericValue<long> value, MeasurementSystem measurement)
        {
            // Unlike Convert, this overload also shows negative values as "N/A".
            if ((long)value == long.MaxValue || (long)value < 0)
            {
                return "N/A";
            }

            var precision = measurement == MeasurementSystem.Metric ? Precision.MMDigits : Precision.MilDigits;
            var formattedValue = Math.Round(Converter.InternalToMeasurementSystem((long)value, measurement)!.Value, precision);
            return $@"{formattedValue.ToString(
                measurement == MeasurementSystem.Metric ? Precision.MMDecimalFormat : Precision.MilDecimalFormat,
                CultureInfo.InvariantCulture
            )}{Converter.GetMeasurementUnitName(measurement)}";
        }

        public string FormatValue(object value, MeasurementSystem measurementSystem)
        {
            // Only SmartNumericValue<long> is formatted; any other input, including a plain int or
            // long, gives "N/A".
            if (value is SmartNumericValue<long> longValue)
            {
                return FormatValue(longValue, measurementSystem);
            }

            return "N/A";
        }

        public bool TryConvertBack(
            string value,
            MeasurementSystem measurementSystem,
            IReadOnlyCollection<int> currentValues,
            out Queue<int> newValues,
            out string errorMessage)
        {
            errorMessage = null;
            newValues = null;

            try
            {
                // ConvertBack returns a SmartNumericValue<int> or throws, so this cast holds. One
                // parsed value is applied to every current value, and the queue keeps their
                // enumeration order so callers can pair each result with its input.
                var convertedValue = (SmartNumericValue<int>)ConvertBack(value, measurementSystem);

                newValues = new Queue<int>(currentValues.Count);
                foreach (var currentValue in currentValues)
                {
                    var newValue = GetNewValue(convertedValue, currentValue);
                    newValues.Enqueue(newValue);
                }

                return true;
            }
            catch (Exception ex)
            {
                // If parsing fails, newValues stays null. If computing fails partway, newValues
                // keeps the values already queued.
                errorMessage = ex.Message;

                return false;
            }
        }

        public bool TryConvertBack(
            string? value,
            MeasurementSystem measurementSystem,
            int currentValue,
            out int newValue,
            out string? errorMessage)
        {
            newValue = 0;
            errorMessage = null;

            try
            {
                var convertedValue = (SmartNumericValue<int>)ConvertBack(value, measurementSystem);
                // On failure newValue stays 0, so callers must check the return value.
                newValue = GetNewValue(convertedValue, currentValue);

                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;

                return false;
            }
        }

        /// <summary>
        /// A calculated value gets the current value as its numeric parameter before Compute; a
        /// fixed value ignores it. TryConvertBack reuses one instance across the loop, so each call
        /// resets the parameter first.
        /// </summary>
        private static int GetNewValue(SmartNumericValue<int> smartNumericValue, int currentValue)
        {
            if (smartNumericValue.IsCalculated)
            {
                smartNumericValue.SetNumericParam(currentValue);
            }

            return (int)(object)smartNumericValue.Compute();
        }
    }
}
