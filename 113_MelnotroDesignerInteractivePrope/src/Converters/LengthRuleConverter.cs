/*
 * Formats a rule value given as text, either as a delay or as a length, depending on a boolean
 * flag bound as the third value. It checks all three inputs and applies the zero-as-empty or
 * zero-as-Auto parameter to the literal text "0". It then parses the text and passes it, with the
 * measurement system, to PcbDelayConverter or LengthConverter. The conversion is display only:
 * ConvertBack returns a single UnsetValue.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Contracts;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

public class LengthRuleConverter : IMultiValueConverter
{
    public const string AutoValue = "Auto";
    public const string ParameterZeroAsEmpty = "ZeroAsEmpty";
    public const string ParameterZeroAsAuto = "ZeroAsAuto";

    private LengthConverter lengthConverter = new LengthConverter();
    private PcbDelayConverter delayConverter = new PcbDelayConverter();

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Values beyond the first three are ignored.
        if (values.Length < 3)
            throw new Exception("LengthRuleConverter used incorrectly");
        if (values[1] == DependencyProperty.UnsetValue)
            return DependencyProperty.UnsetValue;
        if (values[1] is not MeasurementSystem)
            throw new Exception("LengthRuleConverter used incorrectly");
        if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            return DependencyProperty.UnsetValue;
        if (values[2] == DependencyProperty.UnsetValue)
            return DependencyProperty.UnsetValue;

        var isDelay = (bool)values[2];
        var system = (MeasurementSystem)values[1];

        if (Equals(parameter, ParameterZeroAsEmpty))
        {
            // Only the exact text "0" matches here. Other zero forms such as "0.0" parse to zero
            // below, and the same parameter, passed on to the inner converter, catches them;
            // unparsable text also becomes zero that way.
            if (Equals(values[0], 0.ToString(CultureInfo.InvariantCulture)))
            {
                return string.Empty;
            }
        }

        if (Equals(parameter, ParameterZeroAsAuto))
        {
            if (Equals(values[0], 0.ToString(CultureInfo.InvariantCulture)))
            {
                return AutoValue;
            }
        }

        if (isDelay)
        {
            // Delays are parsed as double, so "1.5" keeps its fraction; if parsing fails, the
            // value is 0.
            _ = double.TryParse(values[0]?.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out var doubleValue);
            return delayConverter.Convert(new object[] { doubleValue, system }, targetType, parameter, culture);
        }
        else
        {
            // Lengths are parsed as int, so "2.0" gives 2 but "1.5" fails and becomes 0.
            _ = int.TryParse(values[0]?.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out var intValue);
            return lengthConverter.Convert(new object[] { intValue, system }, targetType, parameter, culture);
        }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return new[] { DependencyProperty.UnsetValue };
    }
}
