/*
 * Records a string at a device point and draws it in the font with the brush. A normal item scales
 * its font through the transform at construction, while a fixed one keeps the font as given. The
 * bounds are a rough square box around the anchor point.
 */
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker.GeometryItem
{
    /// <summary>
    /// A string at a point; a fixed one keeps its font size on screen whatever the zoom.
    /// </summary>
    public class TextGeometryItem : ShapeGeometryItem
    {
        private readonly string text;
        private readonly FontInfo font;
        private readonly float x, y;

        public TextGeometryItem(string text, FontInfo font, BrushInfo brush, double x, double y, bool isFixed, IDrawTransform transform)
            : base(null, brush, transform)
        {
            this.text = text;
            this.font = isFixed ? font : font.Transform(transform);
            var point = transform.ApplyCoord(x, y);
            this.x = (float)point.X;
            this.y = (float)point.Y;
        }

        public override void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            graphics.DrawString(text, font, Brush, x, y, ref CacheItem);
        }

        protected override void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2)
        {
            // When TransformedSize is 0, the plain Size is used instead. The box is wide: a size
            // of 10 with 5 characters gives 50 units on every side of the point.
            float size = font.TransformedSize == 0 ? (float)font.Size : font.TransformedSize;
            x1 = x - size * text.Length;
            y1 = y - size * text.Length;
            x2 = x + size * text.Length;
            y2 = y + size * text.Length;
        }
    }
}
