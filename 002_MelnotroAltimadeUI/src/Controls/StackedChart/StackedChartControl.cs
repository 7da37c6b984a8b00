/*
 * Draws a 16-pixel-high row of coloured Border segments on the canvas, placing each one at the sum
 * of the widths before it. Assigning Items rebuilds the children through RunReposition. A later
 * change to an item's Width is not seen by this control, so RunReposition must be called again to
 * show it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Melnotro.Altimade.UI.Controls.StackedChart;

/// <summary>
/// A horizontal bar of segments side by side, each as wide as its item says.
/// </summary>
public class StackedChartControl : Canvas
{
    public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
        nameof(Items), typeof(IEnumerable<StackedChartItem>), typeof(StackedChartControl),
        new PropertyMetadata((d, e) => ((StackedChartControl)d).RunReposition()));

    private static readonly Brush[] Brushes = { System.Windows.Media.Brushes.SteelBlue, System.Windows.Media.Brushes.SeaGreen, System.Windows.Media.Brushes.Goldenrod, System.Windows.Media.Brushes.IndianRed };

    public IEnumerable<StackedChartItem> Items
    {
        get => (IEnumerable<StackedChartItem>)GetValue(ItemsProperty);
        set => SetValue(ItemsProperty, value);
    }

    /// <summary>
    /// Lays the segments out again from the items' widths.
    /// </summary>
    public void RunReposition()
    {
        Children.Clear();
        var left = 0.0;
        var index = 0;
        // A null Items clears the canvas and lays out nothing.
        foreach (var item in Items ?? new StackedChartItem[0])
        {
            // Colours cycle through the four brushes by position, so the fifth segment reuses the
            // first colour.
            var segment = new Border { Width = item.Width, Height = 16, Background = Brushes[index++ % Brushes.Length], ToolTip = $"{item.Label}: {item.Value:N2}" };
            SetLeft(segment, left);
            Children.Add(segment);
            left += item.Width;
        }
        Height = 16;
    }
}
