/*
 * Converts SharpDX vectors, singly as an array or as an array of arrays, into System.Drawing
 * points with the same X and Y, keeping one output per input in the same order.
 */
using System.Drawing;
using System.Linq;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker
{
    public static class RawVector2Helper
    {
        public static PointF[] ToPointF(RawVector2[] points)
        {
            return points.Select(p => new PointF(p.X, p.Y)).ToArray();
        }

        public static PointF[][] ToPointF(RawVector2[][] points)
        {
            return points.Select(ToPointF).ToArray();
        }
    }
}
