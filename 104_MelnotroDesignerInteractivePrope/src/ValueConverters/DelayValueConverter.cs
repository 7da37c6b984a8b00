/*
 * Converts delay values to display text and parses user text back into numbers. Convert requires a
 * MeasurementSystem parameter, passes unset values through, shows null, NaN or -1 as N/A and
 * formats everything else through the virtual GetStringValue. ConvertBack changes decimal commas
 * to dots, lets MathStringEvaluator substitute symbols and evaluate arithmetic, passes the text
 * through the virtual ConvertValueFromString hook, and scales the parsed number by
 * PicoSecondFactor. TryConvertBack wraps ConvertBack so that a failure comes back as a message
 * instead of an exception.
 */
using System;
using System.Globalization;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;

namespace Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters
{
    public class DelayValueConverter : IPresenterValueConverter
    {
        public object Convert(object value, object parameter)
        {
            // This check runs before any test on the value, so even an unset or null value throws
            // when the parameter is not a MeasurementSystem.
            if (!(parameter is MeasurementSystem))
            {
                throw new Exception("DelayValueConverter used incorrectly");
            }
            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }
            if (value == null)
            {
                return NonAssigned;
            }
            if (value is double)
            {
                double doubleValue = (double)value;
                if (double.IsNaN(doubleValue))
                {
                    return NonAssigned;
                }
                // -1 is treated as unassigned, the same as NaN and null.
                if (doubleValue == -1)
                {
                    return NonAssigned;
                }
            }
            // Formatting is left to GetStringValue, whose base version returns the text "0.000ps"
            // whatever the value.
            return GetStringValue(value);
        }

        /// <summary>The text of a delay in the given measurement system, as the object form gives it.</summary>
        public string Convert(ValueType value, MeasurementSystem measurementSystem) => (string)Convert((object)value, (object)measurementSystem);

        public object ConvertBack(object value, object parameter)
        {
            // A null or non-MeasurementSystem parameter makes this cast throw, and TryConvertBack
            // reports that as a failure.
            MeasurementSystem measurement = (MeasurementSystem)parameter;
            var strValue = value as string;
            if (string.Equals(strValue, NonAssigned, StringComparison.InvariantCultureIgnoreCase))
            {
                return 0;
            }
            strValue = strValue?.Replace(",", ".");
            if (string.IsNullOrEmpty(strValue))
            {
                throw new FormatException("The input value cannot be empty");
            }
            if (!string.IsNullOrEmpty(strValue))
            {
                //convert additional symbols 
                strValue = MathStringEvaluator.ReplaceAdditionalSymbolsSymbols(strValue);
                // compute the expression
                double? evaluateResult = MathStringEvaluator.Evaluate(strValue);
                if (evaluateResult.HasValue)
                {
                    // When the evaluator yields a number, its invariant-culture text replaces the
                    // input, so the parse below sees a plain number.
                    strValue = evaluateResult.Value.ToString(CultureInfo.InvariantCulture);
                }
                // validation
                ConvertValueFromString(strValue, ref measurement, ref strValue);
                // The hook may rewrite both the text and the measurement system; if it leaves the
                // text empty, the result is 0.
                if (string.IsNullOrEmpty(strValue))
                {
                    return 0;
                }
                double doubleValue;
                if (double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
                {
                    // The parsed number is scaled by 1e-12, e.g. the text "5" gives 5e-12.
                    return doubleValue * PicoSecondFactor;
                }
            }

            throw new Exception("The input value is invalid");
        }

        public virtual string GetStringValue(object value)
        {
            return "0.000ps";
        }
        public virtual void ConvertValueFromString(string strValue, ref MeasurementSystem measurement, ref string value)
        {
        }

        public const double PicoSecondFactor = 1e-12;
        private const string NonAssigned = "N/A";

        /// <summary>
        /// Try to convert back the value.
        /// </summary>
        /// <param name="value">The source value.</param>
        /// <param name="measurementSystem">The measurement system.</param>
        /// <param name="convertedValue">Returns the new value if convert operation successed, otherwise value is zero.</param>
        /// <param name="errorMessage">Returns the error message if convert operation failed, otherwise value is null.</param>
        /// <returns>Return true if convert operation successed, otherwise false.</returns>
        public bool TryConvertBack(string value, MeasurementSystem measurementSystem, out double convertedValue, out string errorMessage)
        {
            convertedValue = 0;
            errorMessage = null;
            try
            {
                convertedValue = System.Convert.ToDouble(ConvertBack(value, measurementSystem));
                return true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
        }
    }
}
