/*
 * Unwraps a smart numeric value into its computed number, and wraps a decimal back into
 * SmartNumericValue<int>; any other input passes through unchanged.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using System.Globalization;
using System;
using System.Windows.Data;

public class SmartNumericIntToDecimalConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is ISmartNumericValue smartNumericValue ? smartNumericValue.Compute() : value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The cast from decimal to int drops the fraction toward zero, so 2.7 becomes 2 and -2.7
        // becomes -2.
        return value is decimal resultValue ? new SmartNumericValue<int>((int)resultValue) : value;
    }
}
