/*
 * One-way converter that turns LineStyleSettings into a sequence of LineThickness entries, one per
 * thickness preset, with each thickness converted from millimetres to pixels.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Rt_SystemDesign;
// ReSharper disable UnusedVariable

namespace Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.Converters.Special.SD;

using Helpers = global::InteractiveProperties.Providers.SD.DataModel.Helpers;

public class LineThicknessConverter : IValueConverter
{
  public object? Convert(object? value,
                         Type? targetType,
                         object? parameter,
                         CultureInfo? culture)
  {
    // A null value returns null; a value of another type throws on the cast.
    var lss = (LineStyleSettings?)value;
    if (lss == null)
    {
      return null;
    }

    // Select is lazy, so the entries are built when the binding target enumerates the result.
    return lss.Value.ThicknessPresets
              .Select(tp => new LineThickness {Name = tp.Name, Thickness = Helpers.PixelUnitFactors.MmToPx(tp.Thickness), Id = tp.Id});
  }

  public object? ConvertBack(object? value,
                             Type? targetType,
                             object? parameter,
                             CultureInfo? culture)
  {
    // UnsetValue tells the binding there is no value to write back.
    return DependencyProperty.UnsetValue;
  }
}
