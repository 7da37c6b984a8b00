/*
 * Converts between Color and a uint with red in the low byte, then green, then blue; for example
 * R=1, G=2, B=3 gives 197121.
 */
using System.Drawing;

namespace Melnotro.Comments.Helpers
{
  internal static class Helper
  {
    internal static uint ToDelphiColor(this Color color)
    {
      return color.R + (uint)color.G * 256 + (uint)color.B * 256 * 256;
    }

    internal static Color FromDelphiColor(this uint value)
    {
      int bgr = (int)value;
      return Color.FromArgb(bgr & byte.MaxValue, bgr >> 8 & byte.MaxValue, bgr >> 16 & byte.MaxValue);
    }
  }
}
