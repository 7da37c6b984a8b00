/*
 * Shows content only when every boolean among the bound values equals the expected value, which is
 * true by default and false when the parameter parses, ignoring case, as Inverted.
 */
using System;
using System.Globalization;
using System.Linq;
using Windows=System.Windows;
using System.Windows.Data;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class BooleansToVisibilityConverter: IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        var comparer = true;
        var strParam = (string)parameter;
        if (!string.IsNullOrEmpty(strParam) && Enum.TryParse(strParam, ignoreCase: true, out Parameter convParam) && convParam == Parameter.Inverted )
        {
            comparer = !comparer;
        }

        // OfType skips non-boolean entries, so an empty input gives Visible; with Inverted,
        // {false, false} gives Visible and {false, true} gives Collapsed.
        return values.OfType<bool>().All(value => value == comparer)
            ? Windows.Visibility.Visible
            : Windows.Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return targetTypes.Select(_ => Binding.DoNothing).ToArray();
    }

    private enum Parameter
    {
        Normal,
        Inverted
    }
}
