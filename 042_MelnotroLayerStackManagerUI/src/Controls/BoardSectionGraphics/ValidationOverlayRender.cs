/*
 * Draws a 2-unit red frame of the overlay's size. Unlike the selection overlay, it stays hit-test
 * visible, because nothing here turns that off.
 */
using System.Windows.Controls;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// Marks a section whose substacks have errors.
    /// </summary>
    public class ValidationOverlayRender : Border
    {
        public ValidationOverlayRender(OverlaySettings settings)
        {
            Width = settings.Width;
            Height = settings.Height;
            BorderThickness = new System.Windows.Thickness(2);
            BorderBrush = BoardRenderBrushService.ErrorBrush;
        }
    }
}
