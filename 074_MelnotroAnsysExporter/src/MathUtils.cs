/*
 * 2D rotation helpers on WPF vectors. Rotate applies the standard rotation matrix for an angle in
 * radians. RotateAroundPoint moves the centre to the origin, rotates, then moves back. ToRad
 * converts degrees, so 90 becomes π/2.
 */
using System;
using System.Windows;

namespace Melnotro.Ansys.Exporter
{
    internal static class MathUtils
    {
        public static Vector Rotate(this Vector v, double angle)
        {
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);
            return new Vector(cos * v.X - sin * v.Y, sin * v.X + cos * v.Y);
        }

        public static Point RotateAroundPoint(double cx, double cy, double x, double y, double angle)
        {
            var p = new Vector(x - cx, y - cy);
            var rotated = p.Rotate(angle);

            // translate back
            return new Point(cx + rotated.X, cy + rotated.Y);
        }

        public static double ToRad(this double angleDeg) => angleDeg / 180.0 * Math.PI;
    }
}
