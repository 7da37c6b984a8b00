/*
 * Converts between an integer color with red in the low byte and a WPF color, dropping alpha in
 * both directions.
 */
using System;
using System.Drawing;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Helpers
{
    internal static class ColorUtils
    {
        public static System.Windows.Media.Color PcbColorToColor(int pcbColor)
        {
            var c = System.Drawing.Color.FromArgb(pcbColor);
            // FromArgb puts the low byte into B, so 0x0000FF comes out as red 255.
            return System.Windows.Media.Color.FromRgb(c.B, c.G, c.R);
        }

        public static int ColorToPcbColor(System.Windows.Media.Color color)
        {
            return BitConverter.ToInt32(new byte[] { color.R, color.G, color.B, 0 }, 0);
        }
    }
}
