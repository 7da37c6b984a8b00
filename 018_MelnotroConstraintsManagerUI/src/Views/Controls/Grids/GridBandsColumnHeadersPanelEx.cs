/*
 * Measures band column headers as the base panel does, then clamps the desired width to the
 * offered width and leaves the height as measured.
 */
using DevExpress.Xpf.Grid;
using System.Windows;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    /// <summary>
    /// Extended BandsColumnHeadersPanel.
    /// </summary>
    public class GridBandsColumnHeadersPanelEx : BandsColumnHeadersPanel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            var baseSize = availableSize;
            var size = base.MeasureOverride(availableSize);
            // Example: 300 offered and 450 measured gives 300; an infinite offer never clamps.
            if (baseSize.Width < size.Width)
            {
                size.Width = baseSize.Width;
            }

            return size;
        }
    }
}
