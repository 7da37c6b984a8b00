/*
 * Formats a delay value for display through PcbDelayValueConverter, parses edited text back, and
 * also acts as a ValidationRule. Convert takes the value and, when exactly two inputs are bound,
 * the measurement system; with any other count it uses Metric. The chosen system is kept in a
 * field for ConvertBack and Validate, which get none of their own. ZeroAsEmpty and ZeroAsAuto show
 * a zero double as empty text or "Auto", and under ZeroAsAuto those texts parse back to zero.
 * ConvertBack throws the message that TryConvertBack collected, while Validate reports the same
 * message as a failed result.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

public class PcbDelayConverter : ValidationRule, IMultiValueConverter
{
    public const string AutoValue = "Auto";
    public const string ParameterZeroAsEmpty = "ZeroAsEmpty";
    public const string ParameterZeroAsAuto = "ZeroAsAuto";

    private readonly PcbDelayValueConverter delayValueConverter;
    private MeasurementSystem measurementSystem;

    public PcbDelayConverter()
    {
        delayValueConverter = new PcbDelayValueConverter();
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // Validation passes no parameter, so "Auto" is not turned into zero here.
        var isValid = TryConvertBack(value, null, out _, out var errorMessage);
        return new ValidationResult(isValid, errorMessage);
    }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values.Length == 2)
        {
            if (values[1] == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;
            if (values[1] is not MeasurementSystem)
                throw new Exception("DelayValueConverter used incorrectly");

            measurementSystem = (MeasurementSystem)values[1];
        }
        else
        {
            // With one input, or with three or more, the system resets to Metric and any extra
            // values are ignored.
            measurementSystem = MeasurementSystem.Metric;
        }

        if (values[0] == DependencyProperty.UnsetValue)
            return DependencyProperty.UnsetValue;

        // Only a boxed double 0 matches; a boxed int 0 does not.
        if (Equals(parameter, ParameterZeroAsEmpty) && Equals(values[0], 0d))
        {
            return string.Empty;
        }

        if (Equals(parameter, ParameterZeroAsAuto) && Equals(values[0], 0d))
        {
            return AutoValue;
        }

        // Calls through the DelayValueConverter base type with the system boxed as object, which
        // selects that type's Convert overload with object arguments.
        return ((DelayValueConverter)delayValueConverter).Convert(values[0], (object)measurementSystem);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        if (TryConvertBack(value, parameter, out var result, out var errorMessage))
        {
            return result;
        }

        throw new Exception(errorMessage);
    }

    private bool TryConvertBack(object value, object parameter, out object[] result, out string errorMessage)
    {
        try
        {
            if (Equals(parameter, ParameterZeroAsAuto) && string.Equals(value as string, AutoValue, StringComparison.OrdinalIgnoreCase) ||
                   Equals(parameter, ParameterZeroAsAuto) && string.IsNullOrEmpty(value?.ToString()))
            {
                value = 0.ToString();
            }

            // The second target, the measurement system, is never written back.
            result = new[]
            {
                ((DelayValueConverter)delayValueConverter).ConvertBack(value, (object)measurementSystem),
                Binding.DoNothing
            };
            errorMessage = null;

            return true;
        }
        catch (Exception ex)
        {
            // On failure both targets get UnsetValue, and the message goes back to ConvertBack or
            // Validate.
            result = new[]
            {
                DependencyProperty.UnsetValue,
                DependencyProperty.UnsetValue
            };

            errorMessage = ex.Message;

            return false;
        }
    }
}
