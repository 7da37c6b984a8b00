using System;
using System.Globalization;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;

#nullable disable
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;

public class AreaValueConverter : IPresenterValueConverter
{
    public object Convert(object value, object parameter)
    {
        // The parameter must be a measurement system; any other value throws instead of
        // formatting.
        if (!(parameter is MeasurementSystem))
            throw new Exception("AreaValueConverter used incorrectly");
        if (value == DependencyProperty.UnsetValue)
            return DependencyProperty.UnsetValue;
        MeasurementSystem measurementSystem = (MeasurementSystem)parameter;
        decimal? nullable1 = new decimal?(System.Convert.ToDecimal(value));
        decimal? nullable2 = nullable1;
        // This is the decimal with every mantissa bit set, used as a marker shown as "N/A".
        decimal num = new decimal(-1, -1, -1, false, (byte)0);
        if ((nullable2.GetValueOrDefault() == num ? (nullable2.HasValue ? 1 : 0) : 0) != 0)
            return (object)"N/A";
        int digits = measurementSystem == MeasurementSystem.Metric ? Precision.MMDigits : Precision.MilDigits;
        decimal? nullable3 = Converter.InternalAreaToMeasurementSystem(nullable1, measurementSystem);
        // Rounding happens after unit conversion, so the digit count applies to the displayed
        // unit.
        decimal d = System.Math.Round(nullable3.Value, digits);
        return d.ToString(measurementSystem == MeasurementSystem.Metric ? Precision.MMDecimalFormat : Precision.MilDecimalFormat, (IFormatProvider)CultureInfo.InvariantCulture) + " " + Converter.GetMeasurementAreaUnitName(measurementSystem);
    }

    public object ConvertBack(object value, object parameter)
    {
        MeasurementSystem result = (MeasurementSystem)parameter;
        string input1 = value as string;
        // Empty input gives -1, which is not the marker tested in Convert.
        if (string.IsNullOrEmpty(input1))
            return (object)new SmartNumericValue<double>(-1.0);
        if (!string.IsNullOrEmpty(input1))
        {
            // An arithmetic expression is evaluated first, and its result is written with the
            // invariant culture so that the parse below agrees.
            string input2 = MathStringEvaluator.ReplaceAdditionalSymbolsSymbols(input1);
            double? nullable = MathStringEvaluator.Evaluate(input2);
            if (nullable.HasValue)
                input2 = nullable.Value.ToString((IFormatProvider)CultureInfo.InvariantCulture);
            // A unit suffix in the text can override the passed measurement system and is removed
            // from the number text.
            Converter.ParseValueFromString(input2, ref result, ref input2);
            // A unit with no number gives a plain int 0, not a SmartNumericValue, so the cast in
            // TryConvertBack throws and is reported as a failure.
            if (string.IsNullOrEmpty(input2))
                return (object)0;
            decimal parsedValue;
            if (decimal.TryParse(input2, NumberStyles.Any, (IFormatProvider)CultureInfo.InvariantCulture, out parsedValue))
                return (object)new SmartNumericValue<double>((double)Converter.MeasurementSystemToInternalArea(parsedValue, result));
        }
        throw new Exception("The input value is invalid");
    }

    public bool TryConvertBack(
      string value,
      MeasurementSystem measurementSystem,
      out SmartNumericValue<double> convertedValue,
      out string errorMessage)
    {
        convertedValue = 0.0;
        errorMessage = (string)null;
        try
        {
            // Every failure, including a wrong parameter type, is turned into a false result with
            // the exception message.
            convertedValue = (SmartNumericValue<double>)this.ConvertBack((object)value, (object)measurementSystem);
            return true;
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
            return false;
        }
    }
}
