using System.Windows;
using System.Windows.Controls;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// The frame around a group of summary cells.
    /// </summary>
    public class InfoCellGroupRender : Border
    {
        public InfoCellGroupRender(Size size)
        {
            Width = size.Width;
            Height = size.Height;
            BorderThickness = new Thickness(1);
            BorderBrush = BoardRenderBrushService.OutlineBrush;
            IsHitTestVisible = false;
        }
    }
}
