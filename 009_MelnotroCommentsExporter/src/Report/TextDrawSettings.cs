/*
 * Bundles the font, brushes and string format used to draw report text, and derives a separate
 * brush for hyperlink text from the normal one. Callers pick the brush for each text run through
 * SelectBrush.
 */
using System.Drawing;

namespace Melnotro.Comments.Exporter.Report
{
    public class TextDrawSettings
    {
        public const StringFormatFlags DefaultFormatFlags = StringFormatFlags.NoClip | StringFormatFlags.MeasureTrailingSpaces;

        public Font Font { get; set; }
        public Brush Brush { get; set; }
        public Brush HyperlinkBrush { get; set; }

        public StringFormat StringFormat { get; set; }

        public TextDrawSettings(Brush brush, Font font, StringFormat stringFormat = null)
        {
            Brush = brush;
            if (brush is SolidBrush)
            {
                // The clone is recolored so the caller's brush keeps its color; other brush types
                // are reused as is, so their hyperlinks draw like plain text.
                var hyperlinkBrush = (SolidBrush)brush.Clone();
                hyperlinkBrush.Color = Color.FromKnownColor(KnownColor.HotTrack);
                HyperlinkBrush = hyperlinkBrush;
            }
            else
            {
                HyperlinkBrush = brush;
            }
            Font = font;
            // Without a given format, a copy of the generic typographic format is used, with the
            // same flags as DefaultFormatFlags: trailing spaces count in measurement, and text is
            // not clipped.
            StringFormat = stringFormat ?? new StringFormat(StringFormat.GenericTypographic)
            {
                FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.MeasureTrailingSpaces
            };
        }

        public Brush SelectBrush(bool isHyperlink)
        {
            return isHyperlink ? HyperlinkBrush : Brush;
        }

    }
}
