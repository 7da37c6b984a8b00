using System;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Layer2Base.Extensions
{
    public static class GeometryExtensions
    {
        /// <summary>
        /// True when the points are apart by no more than the tolerance along each axis.
        /// </summary>
        public static bool AreConnected(Point point1, Point point2, int tolerance)
        {
            return Math.Abs(point1.X - point2.X) <= tolerance && Math.Abs(point1.Y - point2.Y) <= tolerance;
        }

        /// <summary>
        /// The square around the point with the given half-size.
        /// </summary>
        public static Box2 Extend(this Point point, int vector)
        {
            return new Box2(point.X - vector, point.Y - vector, point.X + vector, point.Y + vector);
        }
    }
}
