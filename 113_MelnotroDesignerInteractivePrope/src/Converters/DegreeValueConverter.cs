/*
 * Converts angles between SmartNumericValue<double> and display text ending in "deg", and checks
 * typed angles. Text from the user goes through ConvertBack. It normalises the text and tries to
 * evaluate it as arithmetic. If that is not possible, it keeps the text as an expression or parses
 * it as a plain number. Validate reuses ConvertBack and then checks the range of the computed
 * result. The typed overloads pass null for target type, parameter and culture to the
 * WPF-signature methods.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

public class DegreeValueConverter : ValidationRule, IValueConverter
{
    #region Constants

    /// <summary>
    /// Text that still contains this symbol after evaluation is stored as an expression instead of
    /// a parsed number.
    /// </summary>
    private const string ExpressionSymbol = "!";

    #endregion Constants

    public string Convert(SmartNumericValue<double> value)
    {
        return (string)Convert(value, null, null, null);
    }

    public SmartNumericValue<double> ConvertBack(string value)
    {
        return (SmartNumericValue<double>)ConvertBack(value, null, null, null);
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not SmartNumericValue<double>)
            return null;

        var numericValue = (SmartNumericValue<double>)value;

        // Rounds to three decimals and formats with the current culture, so 45.12345 becomes
        // "45.123deg", or "45,123deg" under a comma-decimal culture; ConvertBack accepts both
        // forms.
        return $"{Math.Round((double)numericValue, 3)}deg";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var stringValue = value as string;
        // Null or empty text gives zero instead of an error.
        if (string.IsNullOrEmpty(stringValue))
            return new SmartNumericValue<double>(0);

        if (!string.IsNullOrEmpty(stringValue))
        {
            // Example: "12,5 deg" becomes "12.5" before it is evaluated.
            stringValue = stringValue.Replace(",", ".").Replace("deg", string.Empty)?.Trim();
            stringValue = MathStringEvaluator.ReplaceAdditionalSymbolsSymbols(stringValue);

            var doubleValue = MathStringEvaluator.Evaluate(stringValue);
            if (doubleValue.HasValue)
            {
                // An evaluated result is written back in invariant form, so the parse below reads
                // it with a dot.
                stringValue = doubleValue.Value.ToString(CultureInfo.InvariantCulture);
            }

            if (stringValue.Contains(ExpressionSymbol))
            {
                return new SmartNumericValue<double>(stringValue, new SpecialSymbolConverter(true));
            }

            if (string.IsNullOrEmpty(stringValue))
                return new SmartNumericValue<double>(0);

            if (double.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var resultValue))
                return new SmartNumericValue<double>(resultValue);
        }

        // Reached when the text is not an evaluable formula, not an expression and not a number;
        // Validate turns this message into the validation error.
        throw new Exception("The input value is invalid");
    }

    public ValidationResult Validate(string value)
    {
        return Validate(value, null);
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var isSuccess = true;
        var errorMessage = string.Empty;

        try
        {
            var realValue = (double)(((SmartNumericValue<double>)ConvertBack(value, typeof(SmartNumericValue<double>), null,
                                                                    CultureInfo.CurrentCulture))?.Compute() ?? 0);

            // Both bounds are excluded, so 0 and 180 fail while 0.001 and 179.999 pass; empty text
            // converts to 0 and so fails as well.
            if (realValue <= 0 || realValue >= 180)
            {
                throw new ValidationException("Value must be between 0 and 180");
            }
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
            isSuccess = false;
        }

        return new ValidationResult(isSuccess, errorMessage);
    }
}
