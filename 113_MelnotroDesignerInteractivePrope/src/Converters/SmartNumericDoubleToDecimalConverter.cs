/*
 * Unwraps a smart numeric value into its computed number for a decimal-based control, and wraps a
 * decimal back into SmartNumericValue<double>; any other input passes through unchanged.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using System;
using System.Globalization;
using System.Windows.Data;

public class SmartNumericDoubleToDecimalConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is ISmartNumericValue smartNumericValue ? smartNumericValue.Compute() : value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Converting back keeps no expression: the new value holds only the plain number.
        return value is decimal resultValue ? new SmartNumericValue<double>((double)resultValue) : value;
    }
}
