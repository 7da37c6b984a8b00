/*
 * Two-way converter between the model's LineStyle and the line editor's LineData. It maps color
 * between a packed uint and a SolidColorBrush, and thickness between millimetres and 96-dpi pixels
 * via PixelUnitFactors.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.Converters.Special.SD;

using Helpers = global::InteractiveProperties.Providers.SD.DataModel.Helpers;

public class LineStyleToLineDataConverter : IValueConverter
{
  public object Convert(object value,
                        Type targetType,
                        object? parameter,
                        CultureInfo culture)
  {
    // Direct cast: a null or non-LineStyle value throws.
    LineStyle ls = (LineStyle)value;
    return new LineData
           {
             Color = new SolidColorBrush(ColorUtils.ToMediaColor(ls.Color)),
             DashPatternId = ls.DashPatternPresetId ?? 0,
             ThicknessId = ls.ThicknessPresetId ?? 0,
             DashPattern = ls.DashPattern,
             Thickness = Helpers.PixelUnitFactors.MmToPx(ls.Thickness)
           };
  }

  public object ConvertBack(object value,
                            Type targetType,
                            object? parameter,
                            CultureInfo culture)
  {
    LineData ld = (LineData)value;
    return new LineStyle
           {
             Color = ColorUtils.ToUInt(((SolidColorBrush)ld.Color).Color),
             DashPattern = ld.DashPattern,
             Thickness = Helpers.PixelUnitFactors.PxToMm(ld.Thickness),
             DashPatternPresetId = ld.DashPatternId,
             ThicknessPresetId = ld.ThicknessId
           };
  }
}
