/*
 * Converts in both directions between the schematic font wrapper and the FontData object that a
 * WPF font editor binds to. Convert merges the four boolean style flags into one FontEditorStyle
 * flag set and turns the colour number into a brush. ConvertBack splits the flags out again and
 * turns the brush back into a number through the same SolidColorBrushToUIntConverter helper. Input
 * of any other type, including null, yields null in either direction.
 */
using System;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Converters
{
    public class SchFontWrapperToFontDataConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var fontWrapper = value as SchFontWrapper;
            if (fontWrapper != null)
            {
                // Each flag is ORed in on its own, so any mix of bold, italic, underline and
                // strikeout fits in the one value.
                var fontStyle = FontEditorStyle.Regular;
                if (fontWrapper.Bold)
                {
                    fontStyle |= FontEditorStyle.Bold;
                }
                if (fontWrapper.Italic)
                {
                    fontStyle |= FontEditorStyle.Italic;
                }
                if (fontWrapper.Underline)
                {
                    fontStyle |= FontEditorStyle.Underline;
                }
                if (fontWrapper.StrikeOut)
                {
                    fontStyle |= FontEditorStyle.Strikeout;
                }

                // The font name becomes a WPF FontFamily and the colour number becomes a brush;
                // size and rotation are copied as they are.
                return new FontData
                {
                    FontFamily = new System.Windows.Media.FontFamily(fontWrapper.FontName),
                    Size = fontWrapper.Size,
                    Style = fontStyle,
                    Rotation = fontWrapper.Rotation,
                    TextColor = SolidColorBrushToUIntConverter.ConvertToBrush(fontWrapper.Color),
                };
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var fontData = value as FontData;
            if (fontData != null)
            {
                // TextColor is cast to SolidColorBrush, so a brush of any other kind throws
                // InvalidCastException here. A fractional Size is rounded by Convert.ToInt32 to
                // the nearest integer, with halves going to the even one: 10.5 becomes 10 and 11.5
                // becomes 12.
                return new SchFontWrapper(  SolidColorBrushToUIntConverter.ConvertToUint((System.Windows.Media.SolidColorBrush)fontData.TextColor),
                                            fontData.FontFamily.ToString(),
                                            System.Convert.ToInt32(fontData.Size),
                                            fontData.Rotation,
                                            fontData.Style.HasFlag(FontEditorStyle.Bold),
                                            fontData.Style.HasFlag(FontEditorStyle.Italic),
                                            fontData.Style.HasFlag(FontEditorStyle.Strikeout),
                                            fontData.Style.HasFlag(FontEditorStyle.Underline));
            }
            return null;
        }
    }
}
