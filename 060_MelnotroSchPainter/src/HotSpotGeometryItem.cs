/*
 * Draws a small cross of two filled bars at one point, using the given brush. The point goes
 * through the draw transform once, in the constructor, so Draw and CalcBounds work only in
 * transformed coordinates and never use the zoom argument. Transparency and cache clearing are
 * passed on to the brush.
 */
using Melnotro.GeometryMaker;
using SharpDX.Mathematics.Interop;

namespace Melnotro.Sch.Painter
{
    /// <summary>
    /// A hot-spot cross at a point, the same size on screen at every zoom: two bars
    /// SmallHandleSize pixels long each side of the point.
    /// </summary>
    public class HotSpotGeometryItem : GeometryItemBase
    {
        private readonly BrushInfo brush;
        private readonly float x;
        private readonly float y;

        public HotSpotGeometryItem(BrushInfo brush, double x, double y, IDrawTransform transform)
        {
            this.brush = brush;
            // The transform changes the local copies of x and y, which are then stored as floats.
            transform.ApplyCoordXY(ref x, ref y);
            this.x = (float)x;
            this.y = (float)y;
        }

        public override void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            const float size = SchematicConstants.SmallHandleSize;
            // Each bar is one unit thick and centred on the point.
            graphics.FillRectangle(brush, x - size, y - 0.5f, x + size, y + 0.5f);
            graphics.FillRectangle(brush, x - 0.5f, y - size, x + 0.5f, y + size);
        }

        public override void MakeTransparent(byte alpha)
        {
            brush.MakeTransparent(alpha);
        }

        public override void ClearCache()
        {
            brush.ClearCache();
        }

        protected override void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2)
        {
            // The bounds form a square 2×SmallHandleSize wide, which holds both bars.
            x1 = x - SchematicConstants.SmallHandleSize;
            y1 = y - SchematicConstants.SmallHandleSize;
            x2 = x + SchematicConstants.SmallHandleSize;
            y2 = y + SchematicConstants.SmallHandleSize;
        }
    }
}
