using System;
using System.Globalization;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Edp.Classes.Utils;
using EDP;
using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.DataModel.ValueConverters
{
    /// <summary>
    /// Converts a value with a specific length unit (e.g. µm) to a string value with the document units (e.g. mil)
    /// or reverse
    /// </summary>
    public class HarnessLengthUnitValueConverter : IPresenterValueConverter
    {
        /// <summary>
        /// This symbol at the beginning of string value starts expression mode.
        /// It is pretty convenient to pass already non-valuated expression through serializer.
        /// </summary>
        private const string ExpressionSymbol = "!";

        public object Convert(object value, object param)
        {
            // The parameter must be an array holding the measurement system first and the harness
            // unit second; anything else throws before the value is looked at.
            ParseParameters(param, out MeasurementSystem measurementSystem, out THarnessLengthUnit harnessUnit);

            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            // Int32.MaxValue is the stored marker for an undefined length and is shown as "N/A";
            // ConvertBack writes the same marker when the user types "N/A" or "na".
            long? parsedValue = System.Convert.ToInt64(value);

            if (parsedValue == Int32.MaxValue)
            {
                return "N/A";
            }

            return HarnessUnitConverter.InternalToHarnessUnitString(parsedValue.Value, harnessUnit);
        }

        public object ConvertBack(object? value, object? parameter)
        {
            // Here the parameter order is unit, measurement system, target type, the reverse of
            // Convert, and exactly three entries are required.
            ParseParameters(parameter, out var schematicUnit, out var measurementSystem, out var targetType);
            var strValue = value as string;

            // In Native Explorer we have two types of hub basic values:
            // - INTEGER
            // - LONG_INTEGER
            // If the type of target is other than these two types, we should use ValueConverter
            if (targetType == typeof(long))
            {
                // Only long targets get a long result; every other target type falls through to
                // int.
                return ConvertBackInternal<long>(strValue, schematicUnit, measurementSystem);
            }

            return ConvertBackInternal<int>(strValue, schematicUnit, measurementSystem);
        }

        private static object ConvertBackInternal<T>(
            string? strValue,
            THarnessLengthUnit defaultUnit,
            MeasurementSystem measurementSystem)
            where T : struct, IFormattable
        {
            // Empty input yields an empty SmartNumericValue rather than zero.
            if (string.IsNullOrEmpty(strValue))
            {
                return new SmartNumericValue<T>();
            }

            if (IsValueUndefined(strValue))
            {
                return new SmartNumericValue<T>((T)System.Convert.ChangeType(Int32.MaxValue, typeof(T)));
            }

            if (!string.IsNullOrEmpty(strValue))
            {
                // Commas become dots so that "1,5" and "1.5" both parse under the invariant
                // culture used below.
                strValue = strValue.Replace(",", ".");
                string result = strValue;

                // extract a possibly adopted harness unit of this item
                strValue = HarnessUnitConverter.ConvertToBase(strValue, defaultUnit, out var unit, usingDefaultUnit: false);

                // specific default value may be passed with 'mm' or 'in' code, and this is the key reason why we need to use the ValueConverter
                // but the value itself may contain units to adopt the internal storage
                if (MathStringEvaluator.Evaluate(ValueToActualValueMeasurementConverter.Convert(strValue, measurementSystem)) is { } d)
                {
                    // When the expression evaluates, its number replaces the raw text; otherwise
                    // the text after comma replacement is kept and may still hold an expression.
                    result = d.ToString(CultureInfo.InvariantCulture);
                }

                // expression symbol meets here if user put value with sch unit
                if (result.Contains(ExpressionSymbol))
                {
                    // Text still carrying the expression symbol is stored unevaluated, with a
                    // post-converter that applies the measurement system later.
                    return new SmartNumericValue<T>(result,
                        new SchematicUnitValuePostConverter(measurementSystem));
                }

                if (string.IsNullOrEmpty(result))
                {
                    return new SmartNumericValue<T>();
                }

                if (decimal.TryParse(result, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal resultValue))
                {
                    // The decimal is in the user's measurement system and is converted to internal
                    // units before being narrowed to T.
                    var mils = Converter.MeasurementSystemToInternal(resultValue, measurementSystem);
                    // This is to cast value from decimal to designated value type (e.g. int logial value frame is the row index - and we don't need fractions here)
                    var logicalValue = (T)System.Convert.ChangeType(mils, typeof(T));
                    return new SmartNumericValue<T>(logicalValue);
                }
            }

            // Reached only when the text is neither empty, undefined, an expression nor a parsable
            // number.
            throw new Exception("The input value is invalid");
        }

        private static void ParseParameters(object? parameter, out THarnessLengthUnit harnessUnit, out MeasurementSystem measurement, out Type targetType)
        {
            if (parameter is object[] { Length: 3 } objects && objects[0] is THarnessLengthUnit schUnit
                && objects[1] is MeasurementSystem ms
                && objects[2] is Type type)
            {
                harnessUnit = schUnit;
                measurement = ms;
                targetType = type;
            }
            else
            {
                throw new Exception("HarnessUnitValueConverter used incorrectly");
            }
        }

        private static void ParseParameters(object? parameter, out MeasurementSystem measurement, out THarnessLengthUnit harnessUnit)
        {
            if (parameter is object[] objects
                && objects[0] is MeasurementSystem ms
                && objects[1] is THarnessLengthUnit unit)
            {
                measurement = ms;
                harnessUnit = unit;
            }
            else
            {
                throw new Exception("HarnessUnitValueConverter used incorrectly");
            }
        }

        /// <summary>
        /// Matching ignores case, so "n/a" and "NA" also count as undefined.
        /// </summary>
        private static bool IsValueUndefined(string strValue)
        {
            return string.Equals(strValue, "N/A", StringComparison.OrdinalIgnoreCase)
                || string.Equals(strValue, "na", StringComparison.OrdinalIgnoreCase);
        }
    }
}
