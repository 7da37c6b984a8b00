/*
 * Converts colours between PCB integers, WPF and System.Drawing colours, HSV triples and a packed
 * 32-bit value. The HSV methods take hue in degrees and take saturation and value from 0 to 1.
 * ColorToHSV gets its hue from System.Drawing's GetHue, and HsvToRgb builds its result through
 * GetRgb.
 */
using System;
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Common;

public static class ColorUtils
{
    /// <summary>
    /// The int is read as System.Drawing ARGB and then red and blue are swapped, so the lowest byte
    /// becomes red and alpha is dropped. For example, 0x0000FF gives opaque pure red.
    /// </summary>
    public static Color PcbColorToColor(this int pcbColor)
    {
        System.Drawing.Color sysColor = System.Drawing.Color.FromArgb(pcbColor);
        return Color.FromRgb(sysColor.B, sysColor.G, sysColor.R);
    }

    public static Color PcbColorToColor(uint pcbColor) => PcbColorToColor(unchecked((int)pcbColor));

    public static Color ToMediaColor(System.Drawing.Color color) => Color.FromRgb(color.R, color.G, color.B);

    public static System.Drawing.Color ToDrawingColor(Color color) => System.Drawing.Color.FromArgb(color.R, color.G, color.B);

    public static Color HsvToRgb(double hue, double saturation, double value)
    {
        // hi picks the 60-degree sector and f is the fraction within it. For example, hue 90 with
        // saturation 1 and value 1 gives hi 1, f 0.5 and q 0.5, so case 1 returns (127, 255, 0). A
        // negative hue makes hi negative and falls to the default, which is black.
        int hi = (int)Math.Floor(hue / 60) % 6;
        double f = hue / 60 - Math.Floor(hue / 60);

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

    public static Color GetRgb(double r, double g, double b) => Color.FromArgb(255, (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));

    public static void ColorToHSV(Color color, out double hue, out double saturation, out double value)
    {
        int max = Math.Max(color.R, Math.Max(color.G, color.B));
        int min = Math.Min(color.R, Math.Min(color.G, color.B));

        hue = ToDrawingColor(color).GetHue();
        // A black colour has max 0, and saturation is set to 0 so there is no division by zero.
        saturation = (max == 0) ? 0 : 1d - (1d * min / max);
        value = max / 255d;
    }

    /// <summary>
    /// Packs the channels as 0xAARRGGBB, with alpha in the top byte.
    /// </summary>
    public static uint ToUInt(this Color color) => ((uint)color.A << 24) + ((uint)color.R << 16) + ((uint)color.G << 8) + (uint)color.B;

    public static Color ToMediaColor(this uint color)
    {
        byte r = (byte)(color >> 24);
        byte g = (byte)(color >> 16);
        byte b = (byte)(color >> 8);
        byte a = (byte)(color >> 0);
        return Color.FromArgb(r, g, b, a);
    }
}
