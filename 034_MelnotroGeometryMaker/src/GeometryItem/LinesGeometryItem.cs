/*
 * Records an open polyline as device points, transformed once at construction, and strokes it with
 * the pen at the current zoom. The two-point constructor makes a single segment. The bounds are
 * the points' box, widened on every side by half the zoomed stroke width.
 */
using System.Linq;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker.GeometryItem
{
    public class LinesGeometryItem : ShapeGeometryItem
    {
        private readonly RawVector2[] points;

        public LinesGeometryItem(PenInfo pen, double x1, double y1, double x2, double y2, IDrawTransform transform)
            : this(pen, new[] { new System.Windows.Point(x1, y1), new System.Windows.Point(x2, y2) }, transform)
        {
        }

        public LinesGeometryItem(PenInfo pen, System.Windows.Point[] points, IDrawTransform transform)
            : base(pen, null, transform)
        {
            // Each point goes through the transform and is then narrowed to float for the surface.
            this.points = points.Select(p => transform.ApplyCoord(p)).Select(p => new RawVector2((float)p.X, (float)p.Y)).ToArray();
        }

        public RawVector2[] Points => points;

        public override void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            Pen.UpdateZoom(zoom);
            graphics.DrawLines(Pen, points, ref CacheItem);
        }

        protected override void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2)
        {
            float half = Pen.ZoomedWidth / 2;
            // An empty point array would make Min throw here.
            x1 = points.Min(p => p.X) - half;
            y1 = points.Min(p => p.Y) - half;
            x2 = points.Max(p => p.X) + half;
            y2 = points.Max(p => p.Y) + half;
        }
    }
}
