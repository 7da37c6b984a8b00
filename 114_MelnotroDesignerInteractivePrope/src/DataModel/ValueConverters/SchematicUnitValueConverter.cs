/*
 * Turns internal integer lengths into display text in a given measurement system, and parses user
 * text back into a SmartNumericValue. Convert needs a MeasurementSystem parameter and shows the
 * int.MaxValue sentinel as "N/A". ConvertBack takes either a bare MeasurementSystem, which targets
 * int, or an object[] of {MeasurementSystem, Type}, which can select long. The text has commas
 * normalized and is run through ValueToActualValueMeasurementConverter and MathStringEvaluator. It
 * then either stays as an expression with a SchematicUnitValuePostConverter attached, or is parsed
 * as a decimal and converted to internal units.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;

public class SchematicUnitValueConverter : IPresenterValueConverter
{
    /// <summary>
    /// Text that still contains this marker after evaluation is kept as an unevaluated expression
    /// and not parsed as a number.
    /// </summary>
    private const string ExpressionSymbol = "!";

    public object Convert(object value, object parameter)
    {
        if (!(parameter is MeasurementSystem))
        {
            throw new Exception("LengthValueConverter used incorrectly");
        }

        if (value == System.Windows.DependencyProperty.UnsetValue)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }

        var measurement = (MeasurementSystem)parameter;
        var intValue = System.Convert.ToInt64(value);
        // int.MaxValue is the "not applicable" sentinel. The comparison happens after ToInt64, so
        // a long input equal to int.MaxValue also shows "N/A".
        if (intValue == int.MaxValue)
        {
            return "N/A";
        }

        // Mils round to three decimals and other systems to two. The format strings match this, so
        // trailing zeros are dropped: 12.50 shows as "12.5".
        int roundScale = (measurement == MeasurementSystem.Mils) ? 3 : 2;
        var newValue = System.Math.Round(Converter.InternalToMeasurementSystem(intValue, measurement).Value, roundScale);
        return string.Format("{0}{1}", newValue.ToString((measurement == MeasurementSystem.Mils) ? "0.###" : "0.##", CultureInfo.InvariantCulture),
            Converter.GetMeasurementUnitName(measurement));
    }

    /// <summary>
    /// The comparison ignores case, so "NA", "n/a" and "N/A" all count as not applicable.
    /// </summary>
    private static readonly HashSet<string> synonymsNa = new HashSet<string>(new[] { "N/A", "na" }, StringComparer.OrdinalIgnoreCase);

    public object ConvertBack(object value, object parameter)
    {
        ParseParameters(parameter, out var measurement, out var targetType);

        var valueAsString = value as string;
        // Only an explicit long target type gives long. Every other type falls back to int.
        if (targetType == typeof(long))
        {
            return ConvertBackInternal<long>(valueAsString, measurement);
        }
        else
        {
            return ConvertBackInternal<int>(valueAsString, measurement);
        }
    }

    private object ConvertBackInternal<T>(string strValue, MeasurementSystem measurement)
        where T : struct, IFormattable
    {
        if (string.IsNullOrEmpty(strValue))
        {
            throw new FormatException("The input value cannot be empty");
        }

        if (synonymsNa.Contains(strValue))
        {
            // "N/A" maps back to int.MaxValue, the same sentinel that Convert shows as "N/A", so a
            // round trip keeps it.
            return new SmartNumericValue<T>((T)System.Convert.ChangeType(int.MaxValue, typeof(T)));
        }

        if (!string.IsNullOrEmpty(strValue))
        {
            // The comma becomes a point so that "1,5" parses as 1.5 under the invariant culture.
            strValue = strValue.Replace(",", ".");
            var textValue = strValue;
            var mathRes = MathStringEvaluator.Evaluate(ValueToActualValueMeasurementConverter.Convert(strValue, measurement));
            // If evaluation returns null, the comma-normalized text is used as it stands.
            if (mathRes != null)
            {
                textValue = mathRes.Value.ToString(CultureInfo.InvariantCulture);
            }

            if (textValue.Contains(ExpressionSymbol))
            {
                return new SmartNumericValue<T>(textValue,
                    new SchematicUnitValuePostConverter(measurement));
            }

            if (string.IsNullOrEmpty(textValue))
            {
                return new SmartNumericValue<T>();
            }

            decimal value;
            if (decimal.TryParse(textValue, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                return new SmartNumericValue<T>(
                    (T)System.Convert.ChangeType(Converter.MeasurementSystemToInternal(value, measurement), typeof(T)));
            }
        }

        // Reached when the text is neither an expression nor a number the invariant culture can
        // parse.
        throw new Exception("The input value is invalid");
    }

    private void ParseParameters(object parameter, out MeasurementSystem measurement, out Type targetType)
    {
        // An object[] parameter must hold a MeasurementSystem at index 0 and a Type at index 1.
        // Any other shape falls through to the exception below.
        var parameterList = parameter as object[];
        if (parameterList != null)
        {
            var value = parameterList[0];
            if (value is MeasurementSystem)
            {
                var systemValue = (MeasurementSystem)value;

                if (parameterList[1] is Type typeValue)
                {
                    measurement = systemValue;
                    targetType = typeValue;
                    return;
                }
            }
        }
        else if (parameter is MeasurementSystem)
        {
            measurement = (MeasurementSystem)parameter;
            targetType = typeof(int);
            return;
        }

        throw new Exception("LengthValueConverter used incorrectly");
    }
}
