/*
 * Wraps one fixed rectangle as an ISvgBoundable so the SVG library can be given explicit bounds;
 * Location, Size and Bounds all read the rectangle set at construction, which never changes
 * afterwards.
 */
using System.Drawing;
using Svg;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    /// <inheritdoc />
    public class GenericBoundable : ISvgBoundable
    {
        private readonly RectangleF rect;

        public GenericBoundable(RectangleF rect)
        {
            this.rect = rect;
        }

        public GenericBoundable(float x, float y, float width, float height)
        {
            rect = new RectangleF(x, y, width, height);
        }

        /// <inheritdoc />
        public PointF Location => rect.Location;

        /// <inheritdoc />
        public SizeF Size => rect.Size;

        /// <inheritdoc />
        public RectangleF Bounds => rect;
    }
}
