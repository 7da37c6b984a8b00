/*
 * Records a rounded rectangle by its device centre, size and corner radii, and fills and outlines
 * it on the surface. A normal item puts its corners through the transform at construction, so its
 * size follows the transform. A fixed item keeps the raw size and divides it by the draw zoom. The
 * bounds use the stored size plus half the pen's zoomed width.
 */
using System;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker.GeometryItem
{
    /// <summary>
    /// A rectangle by its centre and size, with rounded corners; corner radii of half the size make
    /// it an ellipse. A fixed item keeps its size on screen whatever the zoom.
    /// </summary>
    public class RoundedRectangleGeometryItem : ShapeGeometryItem
    {
        private readonly float xc, yc, width, height, radiusX, radiusY;
        private readonly bool isFixed;

        public RoundedRectangleGeometryItem(PenInfo pen, BrushInfo brush, double xc, double yc, double width, double height,
            double radiusX, double radiusY, bool isFixed, IDrawTransform transform)
            : base(pen, brush, transform)
        {
            this.isFixed = isFixed;
            var center = transform.ApplyCoord(xc, yc);
            this.xc = (float)center.X;
            this.yc = (float)center.Y;
            // A fixed item's size and radii skip the transform here; Draw scales them instead.
            if (isFixed)
            {
                this.width = (float)width;
                this.height = (float)height;
                this.radiusX = (float)radiusX;
                this.radiusY = (float)radiusY;
                return;
            }

            // The corners go through the transform; a quarter turn swaps width and height, and so
            // the radii.
            var corner1 = transform.ApplyCoord(xc - width / 2, yc - height / 2);
            var corner2 = transform.ApplyCoord(xc + width / 2, yc + height / 2);
            var alongX = transform.ApplyCoord(xc + 1, yc);
            // A unit step along world X that lands mostly along device Y means a quarter turn. For
            // example, if (xc+1, yc) maps 0.1 off in X and 2 off in Y, swapped is true and radiusY
            // becomes the X radius.
            bool swapped = Math.Abs(alongX.Y - center.Y) > Math.Abs(alongX.X - center.X);
            this.width = (float)Math.Abs(corner2.X - corner1.X);
            this.height = (float)Math.Abs(corner2.Y - corner1.Y);
            this.radiusX = (float)transform.ApplyZoom(swapped ? radiusY : radiusX);
            this.radiusY = (float)transform.ApplyZoom(swapped ? radiusX : radiusY);
        }

        public override void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            // For a fixed item at zoom 2, scale is 0.5, so a width of 20 is drawn as 10 units,
            // which the zoom brings back to 20. A zoom of 0 or less leaves the size unscaled.
            float scale = isFixed && zoom > 0 ? 1 / zoom : 1;
            float w = width * scale / 2, h = height * scale / 2;
            if (Brush != null)
                graphics.FillRoundedRectangle(Brush, xc - w, yc - h, xc + w, yc + h, radiusX * scale, radiusY * scale);
            if (Pen != null)
            {
                Pen.UpdateZoom(zoom);
                graphics.DrawRoundedRectangle(Pen, xc - w, yc - h, xc + w, yc + h, radiusX * scale, radiusY * scale);
            }
        }

        protected override void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2)
        {
            float half = (Pen?.ZoomedWidth ?? 0) / 2;
            x1 = xc - width / 2 - half;
            y1 = yc - height / 2 - half;
            x2 = xc + width / 2 + half;
            y2 = yc + height / 2 + half;
        }
    }
}
