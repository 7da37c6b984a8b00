/*
 * Converts between System.Drawing colours and a packed integer that holds red in the low byte,
 * green in the next byte and blue in the third; alpha is not stored.
 */
using System;
using System.Drawing;

namespace Melnotro.Comparison.Sch.Drawing
{
    internal static class DrawingUtils
    {
        public static Color FromDelphiColor(uint value)
        {
            int intValue = (int)value;
            // Unpacks the same byte layout; FromArgb with three arguments sets alpha to 255.
            return Color.FromArgb(intValue & 0xFF, (intValue >> 8) & 0xFF, (intValue >> 16) & 0xFF);
        }

        public static uint ToDelphiColor(Color value)
        {
            // For Salmon (250,128,114): 250 + 128*256 + 114*65536 = 7504122, which is 0x7280FA.
            return ((uint)value.R) + ((uint)value.G) * 256 + ((uint)value.B) * 256 * 256;
        }
    }
}
