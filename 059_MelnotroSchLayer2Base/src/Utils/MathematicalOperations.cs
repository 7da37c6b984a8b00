using System;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Layer2Base.Utils
{
    public static class MathematicalOperations
    {
        /// <summary>
        /// True when the point lies on the segment between the two others, ends included, within
        /// the proximity delta of it.
        /// </summary>
        public static bool IsPointBetweenTwoOthers(Point point, Point point1, Point point2, int proximityDelta = 0)
        {
            if (point.X < Math.Min(point1.X, point2.X) - proximityDelta || point.X > Math.Max(point1.X, point2.X) + proximityDelta
                || point.Y < Math.Min(point1.Y, point2.Y) - proximityDelta || point.Y > Math.Max(point1.Y, point2.Y) + proximityDelta)
                return false;

            double dx = (double)point2.X - point1.X;
            double dy = (double)point2.Y - point1.Y;
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length == 0)
                return true;

            // The distance from the line is the cross product over the segment's length.
            double cross = dx * ((double)point.Y - point1.Y) - dy * ((double)point.X - point1.X);
            return Math.Abs(cross) / length <= proximityDelta;
        }
    }
}
