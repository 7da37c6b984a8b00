/*
 * Grows a bounding box, passed as four ints by ref, so that it includes a point.
 */
using System;
using System.Drawing;

namespace Melnotro.Comments.Utils
{
    internal static class GeometryUtils
    {
        public static void UnionRect(Point point, ref int left, ref int top, ref int right, ref int bottom)
        {
            left = Math.Min(left, point.X);
            // Top keeps the largest Y and bottom the smallest; for example, top 5 and bottom 1
            // with point Y 8 gives top 8 and bottom 1.
            top = Math.Max(top, point.Y);
            right = Math.Max(right, point.X);
            bottom = Math.Min(bottom, point.Y);
        }
    }
}
