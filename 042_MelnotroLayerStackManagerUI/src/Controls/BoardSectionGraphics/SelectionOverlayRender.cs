/*
 * Draws a 2-unit frame of the overlay's size, in the selection brush when enabled or the outline
 * brush otherwise. Clicks pass through it to the renders underneath. It keeps its constructor
 * arguments so that Clone can build an equal overlay.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// The outline drawn around the selected section, substack or layers; grey while the render is
    /// disabled.
    /// </summary>
    public class SelectionOverlayRender : Border
    {
        private readonly OverlaySettings settings;
        /// <summary>
        /// Kept only so that Clone picks the same brush.
        /// </summary>
        private readonly bool isEnabled;

        public SelectionOverlayRender(OverlaySettings settings, bool isEnabled)
        {
            this.settings = settings;
            this.isEnabled = isEnabled;
            Width = settings.Width;
            Height = settings.Height;
            BorderThickness = new System.Windows.Thickness(2);
            BorderBrush = isEnabled ? BoardRenderBrushService.SelectionBrush : BoardRenderBrushService.OutlineBrush;
            IsHitTestVisible = false;
        }

        public SelectionOverlayRender Clone()
        {
            return new SelectionOverlayRender(settings, isEnabled);
        }
    }
}
