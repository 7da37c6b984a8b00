/*
 * Lets a binding show a 3D key-frame interpolation method as its integer and turns the integer
 * back into the enum, by plain casts with no range check.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RT_PCB3DMovieMakerInterface;

namespace Melnotro.PCB.DocumentViews.Converters
{
    [ValueConversion(typeof(TPCB_3DKeyFrameInterpolationMethod), typeof(int))]
    public class InterpolationMethodConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int) (TPCB_3DKeyFrameInterpolationMethod)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (TPCB_3DKeyFrameInterpolationMethod)(int)value;
        }
    }
}
