/*
 * Turns an internal area number into display text in metric or mil units, and parses typed text
 * back into an internal area. Convert rounds to the unit's digit count and formats with the
 * invariant culture. ConvertBack evaluates arithmetic in the input, lets a unit in the text pick
 * the measurement system, and scales the number to internal units. TryConvertBack wraps
 * ConvertBack so that a bad entry yields an error message instead of an exception.
 */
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
        // The measurement system must come in as the parameter; any other parameter throws before
        // the value is looked at.
        if (!(parameter is MeasurementSystem))
            throw new Exception("AreaValueConverter used incorrectly");
        if (value == DependencyProperty.UnsetValue)
            return DependencyProperty.UnsetValue;
        MeasurementSystem measurementSystem = (MeasurementSystem)parameter;
        decimal? internalArea = new decimal?(System.Convert.ToDecimal(value));
        decimal notAvailableMarker = new decimal(-1, -1, -1, false, (byte)0);
        // When the area equals the marker value it is shown as N/A instead of being converted.
        if ((internalArea.GetValueOrDefault() == notAvailableMarker ? (internalArea.HasValue ? 1 : 0) : 0) != 0)
            return (object)"N/A";
        int digits = measurementSystem == MeasurementSystem.Metric ? Precision.MMDigits : Precision.MilDigits;
        decimal? displayedArea = Converter.InternalAreaToMeasurementSystem(internalArea, measurementSystem);
        decimal d = System.Math.Round(displayedArea.Value, digits);
        // Formatting uses the invariant culture, so the decimal separator is always a dot, and the
        // unit name follows after one space.
        return d.ToString(measurementSystem == MeasurementSystem.Metric ? Precision.MMDecimalFormat : Precision.MilDecimalFormat, (IFormatProvider)CultureInfo.InvariantCulture) + " " + Converter.GetMeasurementAreaUnitName(measurementSystem);
    }

    public object ConvertBack(object value, object parameter)
    {
        MeasurementSystem measurementSystem = (MeasurementSystem)parameter;
        string text = value as string;
        // Empty or null text gives -1 rather than an error, and so does a value that is not a
        // string, because the as-cast turns it into null.
        if (string.IsNullOrEmpty(text))
            return (object)new SmartNumericValue<double>(-1.0);
        if (!string.IsNullOrEmpty(text))
        {
            string numberText = MathStringEvaluator.ReplaceAdditionalSymbolsSymbols(text);
            double? evaluated = MathStringEvaluator.Evaluate(numberText);
            if (evaluated.HasValue)
                numberText = evaluated.Value.ToString((IFormatProvider)CultureInfo.InvariantCulture);
            // Both arguments are passed by reference, so a unit found in the text can replace the
            // measurement system and the number text used below.
            Converter.ParseValueFromString(numberText, ref measurementSystem, ref numberText);
            if (string.IsNullOrEmpty(numberText))
                return (object)0;
            decimal parsedValue;
            if (decimal.TryParse(numberText, NumberStyles.Any, (IFormatProvider)CultureInfo.InvariantCulture, out parsedValue))
                return (object)new SmartNumericValue<double>((double)Converter.MeasurementSystemToInternalArea(parsedValue, measurementSystem));
        }
        throw new Exception("The input value is invalid");
    }

    public bool TryConvertBack(
      string value,
      MeasurementSystem measurementSystem,
      out SmartNumericValue<double> convertedValue,
      out string errorMessage)
    {
        // Both out values are set before ConvertBack runs, so they hold defined values even when
        // it throws.
        convertedValue = 0.0;
        errorMessage = (string)null;
        try
        {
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
