/*
 * Two-way WPF converter between the model's Rt_SystemDesign.FontStyle and the FontData object used
 * by the font editor. It maps family name, size, decoration flags and color in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Rt_SystemDesign;
using static Melnotro.Controls.Wpf.FontEditorStyle;

namespace Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.Converters.Special.SD;

public class FontStyleToFontDataConverter : IValueConverter
{
  public object? Convert(object? value,
                         Type? targetType,
                         object? parameter,
                         CultureInfo? culture)
  {
    // Any other input type, or a null or empty family name, yields null.
    if (value is Rt_SystemDesign.FontStyle cd)
    {
      if (string.IsNullOrEmpty(cd.FamilyName))
      {
        return null;
      }

      // The uint flags are cast straight to FontEditorStyle, and ConvertBack casts them back, so
      // both sides must use the same bit values.
      FontEditorStyle style = (FontEditorStyle)cd.Decorations;
      string fName = cd.FamilyName;
      return new FontData
             {
               FontFamily = new FontFamily(fName),
               Size = cd.Size,
               Style = style,
               TextColor = new SolidColorBrush(ColorUtils.ToMediaColor(cd.Color))
             };
    }

    return null;
  }

  public object? ConvertBack(object? value,
                             Type? targetType,
                             object? parameter,
                             CultureInfo? culture)
  {
    if (value is FontData fd)
    {
      // Uses the FontFamily's string form as the stored family name.
      var fontName = fd.FontFamily.ToString();
      return new Rt_SystemDesign.FontStyle
             {
               FamilyName = fontName,
               Size = fd.Size,
               Decorations = (uint)fd.Style,
               Color = ColorUtils.ToUInt(((SolidColorBrush)fd.TextColor).Color)
             };
    }

    return null;
  }
}
