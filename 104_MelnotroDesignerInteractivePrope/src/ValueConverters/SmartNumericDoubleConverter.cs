/*
 * Converts SmartNumericValue or double values to three-decimal text and turns user input back into
 * new numbers. ConvertBack changes commas to dots and lets MathStringEvaluator reduce arithmetic
 * to a number. It then returns an expression value when the text contains !, or a plain value
 * otherwise. The TryConvertBack overloads apply that result to one or many current values through
 * GetNewValue. A calculated value is computed against each current value, while a plain number
 * simply replaces it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;

namespace Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters
{
    public class SmartNumericDoubleConverter : IPresenterValueConverter
    {
        private readonly DoubleValueConverter doubleConverter = new DoubleValueConverter();
        private const string ExpressionSymbol = "!";

        public object Convert(object value, object parameter)
        {
            var smartNumeriValue = value as SmartNumericValue<double>;
            if (smartNumeriValue != null)
            {
                var doubleValue = smartNumeriValue.Compute();
                return this.doubleConverter.Convert(doubleValue, parameter);
            }

            if (value is double)
            {
                var doubleValue = (double)value;
                return this.doubleConverter.Convert(doubleValue, parameter);
            }

            // Anything other than a SmartNumericValue<double> or a double yields
            // DependencyProperty.UnsetValue, which WPF bindings treat as no converted value.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, object parameter)
        {
            string input = value as string;
            if (!string.IsNullOrEmpty(input))
            {
                // Preliminary formatting pipeline
                input = input.Replace(",", ".");
                string preprocessedInput = input;

                var evaluatedResult = MathStringEvaluator.Evaluate(input);
                if (evaluatedResult.HasValue)
                {
                    // When evaluation succeeds, the invariant-culture number replaces the text;
                    // otherwise the comma-normalized input is kept as it is.
                    preprocessedInput = evaluatedResult.Value.ToString(CultureInfo.InvariantCulture);
                }
                
                // Calculate
                if (preprocessedInput.Contains(ExpressionSymbol))
                {
                    // Text containing ! is kept as an expression for SpecialSymbolConverter rather
                    // than parsed as a number.
                    return new SmartNumericValue<double>(preprocessedInput, new SpecialSymbolConverter(true));
                }

                if (string.IsNullOrEmpty(preprocessedInput))
                {
                    return new SmartNumericValue<int>(0);
                }

                double dValue;
                // Null, empty or unparsable input ends at the FormatException below.
                if (double.TryParse(preprocessedInput, NumberStyles.Number, CultureInfo.InvariantCulture, out dValue))
                {
                    return new SmartNumericValue<double>(dValue);
                }
            }

            throw new FormatException("The input value is invalid");
        }

        public bool TryConvertBack(string value, IReadOnlyCollection<double> currentValues, out Queue<double> newValues, out string errorMessage)
        {
            newValues = null;
            errorMessage = null;
            try
            {
                // The input is parsed once, and the result is applied to each current value in
                // enumeration order, so the queue lines up with currentValues. If GetNewValue
                // throws partway, newValues keeps the values already added.
                var smartNumeriValue = (ISmartNumericValue)this.ConvertBack(value, null);
                newValues = new Queue<double>(currentValues.Count);
                foreach (var currentValue in currentValues)
                {
                    double newValue = GetNewValue(smartNumeriValue, currentValue);
                    newValues.Enqueue(newValue);
                }
                return true;
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                return false;
            }
        }

        /// <summary>
        /// Try to convert back the value.
        /// </summary>
        /// <param name="value">The source value.</param>
        /// <param name="currentValue">The source value to convert back.</param>
        /// <param name="newValue">Returns the new value if convert operation successed, otherwise value is zero.</param>
        /// <param name="errorMessage">Returns the error message if convert operation failed, otherwise value is null.</param>
        /// <returns>Return true if convert operation successed, otherwise false.</returns>
        public bool TryConvertBack(string value, double currentValue, out double newValue, out string errorMessage)
        {
            newValue = 0;
            errorMessage = null;
            try
            {
                // A parse failure or a failed cast leaves newValue at 0 and puts the exception
                // text in errorMessage.
                var smartNumeriValue = (ISmartNumericValue)this.ConvertBack(value, null);
                newValue = GetNewValue(smartNumeriValue, currentValue);
                return true;
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                return false;
            }
        }

        private static double GetNewValue(ISmartNumericValue smartNumericValue, double currentValue)
        {
            double newValue;
            // A calculated value receives currentValue as its numeric parameter before Compute, so
            // one entered expression can give a different result for each current value.
            if (smartNumericValue.IsCalculated)
            {
                smartNumericValue.SetNumericParam(currentValue);
                newValue = (double)smartNumericValue.Compute();
            }
            else
            {
                // A plain value ignores currentValue. SmartNumericValue<int> is what ConvertBack
                // returns for empty preprocessed text. Any other type is cast to
                // SmartNumericValue<double>; the cast throws if it is not one, and the
                // TryConvertBack callers report that as a failure.
                var numInt32Val = smartNumericValue as SmartNumericValue<int>;
                if (numInt32Val != null)
                {
                    newValue = numInt32Val.ToDouble(null);
                }
                else
                {
                    newValue = ((SmartNumericValue<double>)smartNumericValue).ToDouble(null);
                }
            }

            return newValue;
        }
    }
}
