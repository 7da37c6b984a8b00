/*
 * Converts colours between the PCB integer format, packed ARGB unsigned integers, System.Drawing
 * colours, WPF colours and the HSV model.
 */
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Melnotro.ConstraintsManager.UI.Utils
{
    public static class ColorUtils
    {
        /// <summary>
        /// The PCB value keeps red in the low byte and blue in bits 16–23, so red and blue are
        /// swapped and alpha is dropped. For example, 0x0000FF becomes pure red (255, 0, 0).
        /// </summary>
        public static Color PcbColorToColor(int pcbColor)
        {
            var drawingColor = System.Drawing.Color.FromArgb(pcbColor);
            var r = drawingColor.B;
            var b = drawingColor.R;
            var g = drawingColor.G;
            return Color.FromRgb(r, g, b);
        }

        public static Color PcbColorToColor(this uint pcbColor)
        {
            // The cast reinterprets the bits, so values above int.MaxValue keep the same colour
            // bytes.
            return PcbColorToColor((int)pcbColor);
        }

        public static Color ToMediaColor(System.Drawing.Color color)
        {
            return Color.FromRgb(color.R, color.G, color.B);
        }

        public static System.Drawing.Color ToDrawingColor(Color color)
        {
            return System.Drawing.Color.FromArgb(color.R, color.G, color.B);
        }

        /// <summary>
        /// Hue is in degrees; saturation and value run from 0 to 1. For example, hue 120,
        /// saturation 1 and value 1 give hi 2, f 0, p 0 and t 0, so GetRgb(0, 1, 0), pure green. A
        /// negative hue makes hi negative and falls through to the opaque black default.
        /// </summary>
        public static Color HsvToRgb(double hue, double saturation, double value)
        {
            int hi = (int)System.Math.Floor(hue / 60) % 6;
            double f = hue / 60 - System.Math.Floor(hue / 60);

            double v = value;
            double p = value * (1 - saturation);
            double q = value * (1 - f * saturation);
            double t = value * (1 - (1 - f) * saturation);

            switch (hi)
            {
                case 0:
                    return GetRgb(v, t, p);
                case 1:
                    return GetRgb(q, v, p);
                case 2:
                    return GetRgb(p, v, t);
                case 3:
                    return GetRgb(p, q, v);
                case 4:
                    return GetRgb(t, p, v);
                case 5:
                    return GetRgb(v, p, q);
                default:
                    return Color.FromArgb(255, 0, 0, 0);
            }
        }

        public static Color GetRgb(double r, double g, double b)
        {
            // Each channel is scaled to 0–255 and truncated, so 0.5 becomes 127.
            return Color.FromArgb(255, (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }

        public static void ColorToHSV(Color color, out double hue, out double saturation, out double value)
        {
            var max = System.Math.Max(color.R, System.Math.Max(color.G, color.B));
            var min = System.Math.Min(color.R, System.Math.Min(color.G, color.B));

            // GetHue returns degrees from 0 to 360, the same range HsvToRgb expects.
            hue = ToDrawingColor(color).GetHue();
            saturation = (max == 0) ? 0 : 1d - (1d * min / max);
            value = max / 255d;
        }

        /// <summary>
        /// Packs as 0xAARRGGBB. ToMediaColor(uint) reverses it byte for byte, unlike
        /// PcbColorToColor, which swaps red and blue.
        /// </summary>
        public static uint ToUInt(this Color color)
        {
            return ((uint)color.A << 24)
                   + ((uint)color.R << 16)
                   + ((uint)color.G <<  8)
                   +  (uint)color.B;
        }

        public static Color ToMediaColor(this uint color)
        {
            var a = (byte)(color >> 24);
            var r = (byte)(color >> 16);
            var g = (byte)(color >> 8);
            var b = (byte)color;

            return Color.FromArgb(a, r, g, b);
        }
    }
}
