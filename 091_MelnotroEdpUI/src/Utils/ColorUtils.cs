using System.Windows.Media;

namespace Melnotro.Edp.UI.Utils
{
    public static class ColorUtils
    {
        /// <summary>
        /// A PCB colour keeps red in the low byte and blue in the third, so 0x0000FF is pure red.
        /// The top byte is ignored and the colour is opaque.
        /// </summary>
        public static Color PcbColorToColor(uint pcbColor)
        {
            return Color.FromRgb((byte)pcbColor, (byte)(pcbColor >> 8), (byte)(pcbColor >> 16));
        }
    }
}
