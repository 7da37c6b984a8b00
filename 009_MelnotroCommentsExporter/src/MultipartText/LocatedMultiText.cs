using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using Melnotro.Comments.Exporter.Report;

namespace Melnotro.Comments.Exporter.MultipartText
{
    /// <summary>
    /// Lays the runs of a text out in a cell: each run follows the one before on its line while it
    /// fits, and a run that does not fit starts a new line and wraps within the cell's width.
    /// </summary>
    public class LocatedMultiText : List<LocatedTextPart>
    {
        public LocatedMultiText(MultiText multiText, Rectangle layout, TextDrawSettings textDrawSettings, Graphics graphics)
        {
            var font = textDrawSettings.Font;
            var format = textDrawSettings.StringFormat;
            float lineHeight = font.GetHeight(graphics);
            float x = layout.Left;
            float y = layout.Top;
            foreach (var part in multiText.Where(part => !string.IsNullOrEmpty(part.Text)))
            {
                var oneLine = graphics.MeasureString(part.Text, font, PointF.Empty, format);
                if (x + oneLine.Width <= layout.Right)
                {
                    Add(new LocatedTextPart(part, new RectangleF(x, y, oneLine.Width, lineHeight)));
                    x += oneLine.Width;
                    continue;
                }

                if (x > layout.Left)
                {
                    y += lineHeight;
                }

                var wrapped = graphics.MeasureString(part.Text, font, layout.Width, format);
                Add(new LocatedTextPart(part, new RectangleF(layout.Left, y, wrapped.Width, wrapped.Height)));
                x = layout.Left;
                y += wrapped.Height;
            }

            // Centred or bottom-aligned text moves down by the room left below it.
            float room = layout.Bottom - (this.Any() ? this.Max(part => part.Layout.Bottom) : layout.Top);
            float shift = format.LineAlignment == StringAlignment.Center ? room / 2
                : format.LineAlignment == StringAlignment.Far ? room : 0;
            if (shift > 0)
            {
                for (int i = 0; i < Count; i++)
                {
                    var moved = this[i].Layout;
                    moved.Offset(0, shift);
                    this[i] = new LocatedTextPart(this[i].TextPart, moved);
                }
            }
        }
    }
}
