/*
 * Formats an integer length for display in the bound measurement system, parses edited text back,
 * and also serves as a ValidationRule for that text. Convert expects the value and the
 * MeasurementSystem as its two inputs and stores the system in a field. ConvertBack and Validate
 * reuse that field because they receive no system of their own. The ZeroAsEmpty and ZeroAsAuto
 * parameters let zero appear as empty text or "Auto", and ZeroAsAuto also maps those texts back to
 * zero. ConvertBack and Validate both go through TryConvertBack, so a parse error gives the same
 * message in both.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

public class LengthConverter : ValidationRule, IMultiValueConverter
{
    public const string AutoValue = "Auto";
    public const string ParameterZeroAsEmpty = "ZeroAsEmpty";
    public const string ParameterZeroAsAuto = "ZeroAsAuto";

    private readonly LengthValueConverter lengthValueConverter;

    /// <summary>
    /// Keeps its default value until Convert or Validate sets it.
    /// </summary>
    private MeasurementSystem measurementSystem;

    public LengthConverter()
    {
        lengthValueConverter = new LengthValueConverter();
    }

    /// <summary>
    /// When set, Validate takes the units from here, because a ValidationRule receives no binding
    /// values.
    /// </summary>
    public MeasurementWrapper Wrapper { get; set; }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values.Length != 2)
            throw new Exception("LengthConverter used incorrectly");
        // Unset inputs are passed on as UnsetValue so the binding falls back instead of throwing.
        if (values[0] == DependencyProperty.UnsetValue)
            return DependencyProperty.UnsetValue;
        if (values[1] == DependencyProperty.UnsetValue)
            return DependencyProperty.UnsetValue;
        if (values[1] is not MeasurementSystem)
            throw new Exception("LengthConverter used incorrectly");

        measurementSystem = (MeasurementSystem)values[1];

        if (Equals(parameter, ParameterZeroAsEmpty) && Equals(values[0], 0))
        {
            return string.Empty;
        }

        if (Equals(parameter, ParameterZeroAsAuto))
        {
            // Zero matches as a boxed int 0 or as a value equal to a default
            // SmartNumericValue<int>.
            if (Equals(values[0], 0) || Equals(values[0], new SmartNumericValue<int>()))
            {
                return AutoValue;
            }
        }

        return lengthValueConverter.Convert(values[0], measurementSystem);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        if (TryConvertBack(value, parameter, out var result, out var errorMessage))
        {
            return result;
        }

        throw new Exception(errorMessage);
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        if (Wrapper != null)
            measurementSystem = Wrapper.Units;

        // Passes no parameter, so "Auto" is not mapped to zero during validation and is judged by
        // LengthValueConverter alone.
        var isValid = TryConvertBack(value, null, out _, out var errorMessage);

        return new ValidationResult(isValid, errorMessage);
    }

    private bool TryConvertBack(object value, object parameter, out object[] result, out string errorMessage)
    {
        try
        {
            // Under ZeroAsAuto, "auto" in any letter case, empty text and null all parse as "0".
            if (Equals(parameter, ParameterZeroAsAuto) && string.Equals(value as string, AutoValue, StringComparison.OrdinalIgnoreCase) ||
                Equals(parameter, ParameterZeroAsAuto) && string.IsNullOrEmpty(value?.ToString()))
            {
                value = 0.ToString();
            }

            // Only the length is written back; Binding.DoNothing leaves the measurement system
            // binding unchanged.
            result = new[]
            {
                lengthValueConverter.ConvertBack(value, measurementSystem),
                Binding.DoNothing
            };
            errorMessage = null;

            return true;
        }
        catch (Exception ex)
        {
            // On failure both targets get UnsetValue, and the exception message is handed to the
            // caller.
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
