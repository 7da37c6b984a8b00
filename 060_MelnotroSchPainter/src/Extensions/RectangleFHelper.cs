/*
 * Converts a System.Drawing RectangleF to an integer Rectangle or to a SharpDX RawRectangleF.
 */
using System.Drawing;
using SharpDX.Mathematics.Interop;

namespace Melnotro.Sch.Painter.Extensions
{
    public static class RectangleFHelper
    {
        public static Rectangle ToRectangle(this RectangleF rectF)
        {
            // Each value is rounded on its own, so left 0.4 with width 0.4 gives left 0 and width
            // 0, even though Right, 0.8, would round to 1.
            return new Rectangle(
                (int)System.Math.Round(rectF.Left),
                (int)System.Math.Round(rectF.Top),
                (int)System.Math.Round(rectF.Width),
                (int)System.Math.Round(rectF.Height));
        }

        public static RawRectangleF ToRawRectangleF(this RectangleF rectF)
        {
            // RawRectangleF is built from edges, so Right and Bottom are passed rather than Width
            // and Height.
            return new RawRectangleF(rectF.Left, rectF.Top, rectF.Right, rectF.Bottom);
        }
    }
}
