using System.Windows;
using System.Windows.Controls;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// Marks a layer whose material differs from the other sections: the outline, the icon, or
    /// both; red when critical, else orange.
    /// </summary>
    public class MaterialMismatchOverlayRender : Border
    {
        public MaterialMismatchOverlayRender(OverlaySettings settings, bool isCritical, bool showIcon, bool showOutline)
        {
            Width = settings.Width;
            Height = settings.Height;
            var brush = isCritical ? BoardRenderBrushService.ErrorBrush : BoardRenderBrushService.WarningBrush;
            BorderThickness = new Thickness(showOutline ? 2 : 0);
            BorderBrush = brush;
            if (showIcon)
            {
                Child = new TextBlock { Text = "!", Foreground = brush, FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 0, 4, 0) };
            }
        }
    }
}
