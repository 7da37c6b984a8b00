/*
 * Maps a routing width mode and a width to a slider position from 0 to 100, and maps fixed slider
 * positions back to modes. Convert reads five bound values in order: the mode, the current width,
 * then the minimum, preferred and maximum widths. The three rule-based modes pin the slider at 0,
 * 50 or 100. Only the user-defined mode places it by interpolation, with the preferred width at
 * 50. ConvertBack recognises only positions at or below 0, 50 and 100, and leaves all width
 * bindings untouched.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using RT_PCB;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

public class InteractiveRoutingSliderWidthConvertor : IMultiValueConverter
{
    /// <summary>
    /// These fields are overwritten on every Convert call and only read within that call.
    /// </summary>
    private int minValue;
    private int preffValue;
    private int maxValue;

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // If parsing fails, the mode keeps the enum's default value.
        Enum.TryParse(values[0].ToString(), true, out TRoutingWidthMode routingWidthMode);

        var value = TryParse(values[1]?.ToString());
        minValue = TryParse(values[2]?.ToString());

        preffValue = TryParse(values[3]?.ToString());
        maxValue = TryParse(values[4]?.ToString());

        if (routingWidthMode == TRoutingWidthMode.eRoutingWidthMode_Minimum)
            return 0.0;

        if (routingWidthMode == TRoutingWidthMode.eRoutingWidthMode_UseRuleWidth)
            return 50.0;

        if (routingWidthMode == TRoutingWidthMode.eRoutingWidthMode_UseRuleMax)
            return 100.0;

        if (routingWidthMode == TRoutingWidthMode.eRoutingWidthMode_UserDefined)
        {
            // All three limits being equal, or the width sitting exactly on the preferred value,
            // centres the slider.
            if (minValue == maxValue && maxValue == preffValue || value == preffValue)
                return 50.0;
            if (value <= minValue)
                return 0.0;

            var returnValue = 0.0;

            // Example: with min 10, pref 20 and max 40, a width of 15 gives 5 of 10, so 50 percent
            // of the lower half, which is 25; a width of 30 gives 10 of 20, also 25, plus 50,
            // which is 75.
            if (value > minValue && value < preffValue)
            {
                returnValue = PercentValue(preffValue, minValue, value - minValue);
            }
            else if (value > preffValue && value < maxValue)
            {
                returnValue = PercentValue(maxValue, preffValue, value - preffValue) + 50;
            }

            if (value >= maxValue)
                returnValue = 100.0;

            return returnValue;
        }

        return 0.0;
    }

    /// <summary>
    /// Empty or unparsable text gives 0, so a width such as "1.5" also reads as 0.
    /// </summary>
    private int TryParse(string strValue)
    {
        if (string.IsNullOrEmpty(strValue))
            return 0;

        int.TryParse(strValue, out var value);

        return value;
    }

    private double PercentValue(double preffValue, double minValue, double value)
    {
        // Callers only pass a value lying strictly between the two bounds, so the span is above
        // zero.
        var constVal = preffValue - minValue;
        // Rounds the fraction to a whole percent and halves it onto the 0 to 50 range, then rounds
        // to a whole number with ties to even; for example, 25 percent gives 12.5 and then 12.
        return Math.Round(Math.Round((double)((float)value / (float)constVal * 100f)) / 100 * 50,
                          MidpointRounding.ToEven);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        var getValue = (double)value;

        if (getValue <= 0)
            return new object[] { TRoutingWidthMode.eRoutingWidthMode_Minimum, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing };
        if (getValue == 50)
            return new object[] { TRoutingWidthMode.eRoutingWidthMode_UseRuleWidth, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing };
        if (getValue == 100)
            return new object[] { TRoutingWidthMode.eRoutingWidthMode_UseRuleMax, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing };

        // Any other slider position returns null.
        return null;
    }
}
