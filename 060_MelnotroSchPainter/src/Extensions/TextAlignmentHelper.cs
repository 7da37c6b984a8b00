/*
 * Splits a flag-based TextAlignment into the schematic's separate vertical and horizontal
 * alignments.
 */
using Rt_Schematic;

namespace Melnotro.Sch.Painter.Extensions
{
    public static class TextAlignmentHelper
    {
        public static TVerticalAlign GetVerticalAlign(this TextAlignment textAlignment)
        {
            return textAlignment.HasFlag(TextAlignment.Bottom) ? TVerticalAlign.vaBottom : TVerticalAlign.vaBaseline;
        }

        public static THorizontalAlign GetHorizontalAlign(this TextAlignment textAlignment)
        {
            // Center is tested first, so a value with both the Center and Right flags is centred;
            // with neither flag the text is left aligned.
            return textAlignment.HasFlag(TextAlignment.Center)
                    ? THorizontalAlign.thaCenter
                    : (textAlignment.HasFlag(TextAlignment.Right) ? THorizontalAlign.thaRight : THorizontalAlign.thaLeft);
        }
    }
}
