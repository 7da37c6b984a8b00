using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The point of the segment nearest to the given point: its projection onto the segment's
        /// line, held within the segment's ends.
        /// </summary>
        public static Point CalculateNearestPointBeingPartOfLine(Point point, Point point1, Point point2)
        {
            double dx = (double)point2.X - point1.X;
            double dy = (double)point2.Y - point1.Y;
            double lengthSquared = dx * dx + dy * dy;
            if (lengthSquared == 0)
                return point1;

            double t = (((double)point.X - point1.X) * dx + ((double)point.Y - point1.Y) * dy) / lengthSquared;
            t = Math.Max(0, Math.Min(1, t));
            return new Point((int)Math.Round(point1.X + t * dx), (int)Math.Round(point1.Y + t * dy));
        }

        /// <summary>
        /// True when the point lies inside the closed polygon made of the sections (even-odd rule);
        /// a point on a section counts as inside only when the border is included.
        /// </summary>
        public static bool IsPointInsidePolygon(Point point, IReadOnlyList<ISection> sections, bool includeBorder)
        {
            bool inside = false;
            foreach (ISection section in sections)
            {
                if (section.Contains(point))
                    return includeBorder;

                Point a = section.GetPoint1();
                Point b = section.GetPoint2();
                if ((a.Y > point.Y) != (b.Y > point.Y))
                {
                    double crossX = a.X + ((double)point.Y - a.Y) * ((double)b.X - a.X) / ((double)b.Y - a.Y);
                    if (point.X < crossX)
                        inside = !inside;
                }
            }

            return inside;
        }

        /// <summary>
        /// True when the whole line between the two points lies inside the polygon, border
        /// included: both ends and its middle are inside and it crosses no section.
        /// </summary>
        public static bool IsTwoPointLineInsidePolygon(Point point1, Point point2, IReadOnlyList<ISection> sections, Box2 polygonBoundingBox)
        {
            if (!polygonBoundingBox.Contains(point1) || !polygonBoundingBox.Contains(point2))
                return false;

            var middle = new Point((int)(((long)point1.X + point2.X) / 2), (int)(((long)point1.Y + point2.Y) / 2));
            if (!IsPointInsidePolygon(point1, sections, true) || !IsPointInsidePolygon(point2, sections, true)
                || !IsPointInsidePolygon(middle, sections, true))
                return false;

            foreach (ISection section in sections)
            {
                if (AreCrossing(point1, point2, section.GetPoint1(), section.GetPoint2()))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True when the two segments cross at a point inside both, ends not counted.
        /// </summary>
        private static bool AreCrossing(Point a1, Point a2, Point b1, Point b2)
        {
            long d1 = Cross(b1, b2, a1);
            long d2 = Cross(b1, b2, a2);
            long d3 = Cross(a1, a2, b1);
            long d4 = Cross(a1, a2, b2);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }

        private static long Cross(Point origin, Point end, Point point)
        {
            return ((long)end.X - origin.X) * ((long)point.Y - origin.Y) - ((long)end.Y - origin.Y) * ((long)point.X - origin.X);
        }
    }
}
