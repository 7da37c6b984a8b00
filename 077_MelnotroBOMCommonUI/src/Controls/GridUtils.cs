/*
 * Copies the grid's selection to the clipboard in a chosen copy mode, then restores the previous
 * mode even if copying throws.
 */
using DevExpress.Xpf.Grid;

namespace Melnotro.BOM.Common.UI.Controls
{
    public static class GridUtils
    {
        public static void CopySelection(GridControl grid, ClipboardCopyMode mode)
        {
            var oldMode = grid.ClipboardCopyMode;
            try
            {
                grid.ClipboardCopyMode = mode;
                grid.CopyToClipboard();
            }
            finally
            {
                grid.ClipboardCopyMode = oldMode;
            }
        }
    }
}
