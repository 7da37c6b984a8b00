/*
 * Records an elliptical arc in device units once, at construction, and asks the surface to stroke
 * it with the pen's width at the current zoom. Its bounds cover the whole ellipse, widened by half
 * the stroke, not just the part that is swept.
 */
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker.GeometryItem
{
    /// <summary>
    /// An arc of the ellipse with the given centre and size, between two angles in degrees.
    /// </summary>
    public class ArcGeometryItem : ShapeGeometryItem
    {
        private readonly float x, y, width, height;
        private readonly float startAngle, endAngle;

        public ArcGeometryItem(PenInfo pen, double x, double y, double width, double height, double startAngle, double endAngle, IDrawTransform transform)
            : base(pen, null, transform)
        {
            var center = transform.ApplyCoord(x, y);
            this.x = (float)center.X;
            this.y = (float)center.Y;
            this.width = (float)transform.ApplyZoom(width);
            this.height = (float)transform.ApplyZoom(height);
            // The transform may reorder as well as negate the angles. With InvertYTransform, 30 to
            // 90 becomes -90 to -30, because the Y flip mirrors the sweep.
            transform.ApplyArcRotation(ref startAngle, ref endAngle);
            this.startAngle = (float)startAngle;
            this.endAngle = (float)endAngle;
        }

        public override void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            // Refreshes ZoomedWidth, which CalcBounds also reads for the stroke margin.
            Pen.UpdateZoom(zoom);
            graphics.DrawArc(Pen, x, y, width, height, startAngle, endAngle, ref CacheItem);
        }

        protected override void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2)
        {
            float half = Pen.ZoomedWidth / 2;
            x1 = x - width / 2 - half;
            y1 = y - height / 2 - half;
            x2 = x + width / 2 + half;
            y2 = y + height / 2 + half;
        }
    }
}
