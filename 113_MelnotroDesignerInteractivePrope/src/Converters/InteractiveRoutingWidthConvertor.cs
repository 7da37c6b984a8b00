/*
 * Shows a routing width through LengthValueConverter, in the measurement system bound as the third
 * value. Edited text is turned back into a width, and the mode is switched to user-defined at the
 * same time.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using RT_PCB;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

public class InteractiveRoutingWidthConvertor : IMultiValueConverter
{
    private readonly LengthValueConverter lengthValueConverter = new LengthValueConverter();
    private object measurementSystem;

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Kept so that ConvertBack, which receives no measurement system, uses the last one seen
        // by Convert.
        measurementSystem = values[2];
        // An unset width leaves the target unchanged.
        if (values[1] == DependencyProperty.UnsetValue)
            return Binding.DoNothing;
        return lengthValueConverter.Convert(values[1], measurementSystem);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        var result = lengthValueConverter.ConvertBack(value, measurementSystem);
        return new[] { TRoutingWidthMode.eRoutingWidthMode_UserDefined, result };
    }
}
