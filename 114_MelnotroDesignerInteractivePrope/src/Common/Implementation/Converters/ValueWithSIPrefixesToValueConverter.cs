using System;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;

/// <summary>
/// Shows a number with an SI prefix ("4.7k") and reads such text back as the number.
/// </summary>
public class ValueWithSIPrefixesToValueConverter : IPresenterValueConverter
{
    public object Convert(object value, object parameter)
    {
        return Converter.FloatToEng(System.Convert.ToDouble(value));
    }

    public object ConvertBack(object value, object parameter)
    {
        if (Converter.EngToFloat(value as string, out var result))
            return result;

        throw new FormatException("The input value is invalid");
    }
}
