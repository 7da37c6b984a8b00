/*
 * Turns a double-based value into text with DoubleValueConverter and turns text back with
 * SmartNumericDoubleConverter. The binding's ConverterParameter is passed to both, and a new
 * converter is created on every call.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using System;
using System.Globalization;
using System.Windows.Data;

public class SmartDoubleStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return new DoubleValueConverter().Convert(value, parameter);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return new SmartNumericDoubleConverter().ConvertBack(value, parameter);
    }
}
