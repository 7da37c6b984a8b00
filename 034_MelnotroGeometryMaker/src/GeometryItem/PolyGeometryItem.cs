/*
 * Records one closed polygon as device points, then draws it filled with the brush and outlined
 * with the pen; either of the two may be null. The points are stored as an array holding a single
 * ring, because the surface calls take several rings. The bounds are the vertices' box, with no
 * room added for the stroke.
 */
using System.Drawing.Drawing2D;
using System.Linq;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker.GeometryItem
{
    /// <summary>
    /// A closed polygon, outlined with the pen or filled with the brush.
    /// </summary>
    public class PolyGeometryItem : ShapeGeometryItem
    {
        private readonly RawVector2[][] points;

        public PolyGeometryItem(PenInfo pen, BrushInfo brush, System.Windows.Point[] points, IDrawTransform transform)
            : base(pen, brush, transform)
        {
            this.points = new[] { points.Select(p => transform.ApplyCoord(p)).Select(p => new RawVector2((float)p.X, (float)p.Y)).ToArray() };
        }

        public override void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            if (Brush != null)
                graphics.FillPolygons(Brush, points, FillMode.Alternate, ref CacheItem);
            if (Pen != null)
            {
                Pen.UpdateZoom(zoom);
                graphics.DrawPolygons(Pen, points, ref CacheItem);
            }
        }

        protected override void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2)
        {
            x1 = points[0].Min(p => p.X);
            y1 = points[0].Min(p => p.Y);
            x2 = points[0].Max(p => p.X);
            y2 = points[0].Max(p => p.Y);
        }
    }
}
