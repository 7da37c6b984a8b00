using System.Drawing;

namespace Melnotro.Comments.Exporter.MultipartText
{
    /// <summary>
    /// A text run and the area it is drawn in.
    /// </summary>
    public class LocatedTextPart
    {
        public LocatedTextPart(TextPart textPart, RectangleF layout)
        {
            TextPart = textPart;
            Layout = layout;
        }

        public TextPart TextPart { get; }

        public RectangleF Layout { get; }
    }
}
