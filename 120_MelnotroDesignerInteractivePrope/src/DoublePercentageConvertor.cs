/*
 * Formats a number as percentage text and parses such text back, scaling by the settings' Factor
 * when settings are given. Convert multiplies and then rounds to RoundDigits. TryConvertBack
 * strips the suffix, parses, then divides by Factor, so the two directions match apart from
 * rounding. Validate reuses the same parse without settings to report an error message to the
 * binding.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Windows=System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class DoublePercentageConvertor : ValidationRule, IValueConverter, Melnotro.Designer.InteractiveProperties.Contracts.IPresenterValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var settings = parameter as DoubleConvertorPercentageSettings;
        var converted = settings is null ? System.Convert.ToDouble(value) : System.Convert.ToDouble(value) * settings.Factor;

        // With Factor 100 and RoundDigits 1, 0.256 becomes 25.6 and gives "25.6%"; without
        // settings, rounding uses zero digits, so 0.256 gives "0%".
        return $"{Math.Round(converted, settings?.RoundDigits ?? 0)}%";
    }

    public object Convert(object value, object parameter)
    {
        return Convert(value, null, parameter, null);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (!TryConvertBack(value.ToString(), parameter as DoubleConvertorPercentageSettings, out var result, out _))
        {
            // UnsetValue tells the binding that the conversion failed.
            return DependencyProperty.UnsetValue;
        }

        return result;
    }

    public object ConvertBack(object value, object parameter)
    {
        return ConvertBack(value, null, parameter, null);
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        TryConvertBack(value.ToString(), null, out _, out var errorMessage);

        return new ValidationResult(errorMessage is null, errorMessage);
    }

    public bool TryConvertBack(string value, DoubleConvertorPercentageSettings settings, out double result, out string errorMessage)
    {
        // Only trailing spaces and percent signs are removed, so "25 %" parses to 25 but "%25"
        // fails.
        if (double.TryParse(value.TrimEnd(' ', '%'), out var converted))
        {
            errorMessage = null;
            // With Factor 100, "25.6%" yields 0.256.
            result = settings is null ? converted : converted / settings.Factor;

            return true;
        }

        result = 0;
        errorMessage = "The input value is invalid";

        return false;
    }
}
