using System;

namespace SDKImporter.Common.Geometry
{
    public static class GeometryUtils
    {
        public static double GetDistanceBetweenPoints(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        /// <summary>
        /// Angle of the vector (dx, dy) in degrees, from 0 up to 360, counter-clockwise from +x.
        /// </summary>
        public static double CartesianAngle(double dx, double dy)
        {
            double angle = Math.Atan2(dy, dx) * 180.0 / Math.PI;
            return angle < 0 ? angle + 360 : angle;
        }

        /// <summary>
        /// Turns the point (x, y) by angle degrees counter-clockwise around (cx, cy).
        /// </summary>
        public static void RotatePoint(double cx, double cy, double angle, ref double x, ref double y)
        {
            double rad = angle * Math.PI / 180.0;
            double dx = x - cx, dy = y - cy;
            x = cx + dx * Math.Cos(rad) - dy * Math.Sin(rad);
            y = cy + dx * Math.Sin(rad) + dy * Math.Cos(rad);
        }
    }
}
