/*
 * Maps the schematic horizontal text alignment enum to the control's AlignmentHorizontal and back,
 * for the three values both enums share. Unmapped input falls back to a fixed value on each side:
 * Default going forward and Center going back. For those values the two directions are therefore
 * not exact inverses.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Converters
{
    public class SchTextAlignmentToHorizontalAlignment : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is THorizontalAlign hAlign)
            {
                switch (hAlign)
                {
                    case THorizontalAlign.eHorizontalAlignment_Center:
                        return AlignmentHorizontal.Center;
                    case THorizontalAlign.eHorizontalAlignment_Left:
                        return AlignmentHorizontal.Left;
                    case THorizontalAlign.eHorizontalAlignment_Right:
                        return AlignmentHorizontal.Right;
                    default:
                        break;
                }
            }

            // Any other THorizontalAlign value, or a value that is not a THorizontalAlign at all,
            // ends up here.
            return AlignmentHorizontal.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is AlignmentHorizontal align)
            {
                switch (align)
                {
                    case AlignmentHorizontal.Center:
                        return THorizontalAlign.eHorizontalAlignment_Center;
                    case AlignmentHorizontal.Left:
                        return THorizontalAlign.eHorizontalAlignment_Left;
                    case AlignmentHorizontal.Right:
                        return THorizontalAlign.eHorizontalAlignment_Right;
                    default:
                        break;
                }
            }

            // AlignmentHorizontal.Default, any other value and non-enum input all become Center. A
            // round trip of an unmapped schematic value therefore comes back as Center.
            return THorizontalAlign.eHorizontalAlignment_Center;
        }
    }
}
