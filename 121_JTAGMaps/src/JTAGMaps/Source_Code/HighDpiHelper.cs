using System.Drawing;
using System.Windows.Forms;

namespace JTAGMaps.Source_Code
{
    /// <summary>
    /// Scales grid images to the screen's DPI, 96 DPI being a scale of 1.
    /// </summary>
    internal static class HighDpiHelper
    {
        /// <summary>
        /// The control's horizontal DPI over 96, or null without a control.
        /// </summary>
        public static float? GetDpiScale(Control control)
        {
            if (control == null)
                return null;
            using (Graphics graphics = control.CreateGraphics())
            {
                return graphics.DpiX / 96f;
            }
        }

        /// <summary>
        /// Replaces the cell's image by one scaled to its grid's DPI.
        /// </summary>
        public static void AdjustDataGridViewImageCellDpiScale(DataGridViewImageCell cell)
        {
            float scale = GetDpiScale(cell.DataGridView) ?? 1f;
            if (scale == 1f || !(cell.Value is Image image))
                return;
            cell.Value = new Bitmap(image, new Size((int)(image.Width * scale), (int)(image.Height * scale)));
        }
    }
}
