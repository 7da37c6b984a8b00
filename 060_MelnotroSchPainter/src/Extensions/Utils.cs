/*
 * Stateless helpers for the painter's geometry: turning points by quarter turns, building
 * rectangles from two corners, angles and distances between points, counting a container's direct
 * children, and finding the nearest corners of two rectangles. Colour conversion is passed
 * straight to ColorManager.
 */
using System;
using System.Drawing;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.Extensions
{
    /// <summary>
    /// Small numeric, colour and location helpers the drawers share. Angles are in degrees,
    /// counter-clockwise from the X axis.
    /// </summary>
    public static class Utils
    {
        public static int MathAbs(this int value) => Math.Abs(value);

        public static uint ToDelphiColor(this Color color) => ColorManager.ToDelphiColor(color);

        public static Color FromDelphiColor(this uint color) => ColorManager.FromDelphiColor(color);

        /// <summary>
        /// The point turned about the centre by the quarter turns of the rotation,
        /// counter-clockwise.
        /// </summary>
        public static Point PointRotatedAroundPoint(this Point point, Rt_Schematic.TRotationBy90 rotation, Point center)
        {
            // Works on offsets from the centre. Turning (12,10) about (10,10) by eRotate90 gives
            // dx=2 and dy=0, so the result is (10,12).
            int dx = point.X - center.X, dy = point.Y - center.Y;
            switch (rotation)
            {
                case Rt_Schematic.TRotationBy90.eRotate90:
                    return new Point(center.X - dy, center.Y + dx);
                case Rt_Schematic.TRotationBy90.eRotate180:
                    return new Point(center.X - dx, center.Y - dy);
                case Rt_Schematic.TRotationBy90.eRotate270:
                    return new Point(center.X + dy, center.Y - dx);
                // eRotate0, and any other value, leaves the point as it is.
                default:
                    return point;
            }
        }

        public static Rectangle RectangleFromPoints(int x1, int y1, int x2, int y2)
        {
            // The corners may come in any order. For (5,8,1,2) this yields left 1, top 2, right 5
            // and bottom 8, that is width 4 and height 6.
            return Rectangle.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
        }

        public static bool LocationsEqual(rt_basic.TLocation location1, rt_basic.TLocation location2)
        {
            return location1.X == location2.X && location1.Y == location2.Y;
        }

        /// <summary>
        /// The angle halfway along the counter-clockwise sweep from start to end.
        /// </summary>
        public static float MiddleAngle(float startAngle, float endAngle)
        {
            // The sweep wraps past 360: start 350 and end 10 give a sweep of 20, and (350+10)%360
            // = 0. Equal angles give a sweep of 0 and return the start angle.
            var sweep = endAngle >= startAngle ? endAngle - startAngle : endAngle + 360 - startAngle;
            return (startAngle + sweep / 2) % 360;
        }

        public static float GetAngleFromLocations(this Point start, Point stop)
        {
            // Atan2 returns -180 to 180, so going from (0,0) to (0,-5) yields -90, not 270.
            return (float)(Math.Atan2(stop.Y - start.Y, stop.X - start.X) * 180 / Math.PI);
        }

        public static int GetDistanceBetweenLocations(this Point start, Point stop)
        {
            // The squares are taken in double so that large coordinates cannot overflow int. From
            // (0,0) to (3,4) this gives 5.
            return (int)Math.Round(Math.Sqrt((double)(stop.X - start.X) * (stop.X - start.X) + (double)(stop.Y - start.Y) * (stop.Y - start.Y)));
        }

        public static Point GetLocationFromAngle(this Point start, double distance, double angle)
        {
            var radians = angle * Math.PI / 180;
            // Each offset is rounded on its own. With distance 10 and angle 90, the cosine term
            // rounds to 0 and the result is (x, y+10).
            return new Point(start.X + (int)Math.Round(distance * Math.Cos(radians)), start.Y + (int)Math.Round(distance * Math.Sin(radians)));
        }


        /// <summary>
        /// The children on the object's first level; an object that holds none, or is no container,
        /// counts 0.
        /// </summary>
        public static int ObjectsCount(this IGraphicalObject graphicalObject)
        {
            // Anything that is not a container has no children to count.
            if (!(graphicalObject is Rt_Schematic.ISch_BasicContainer container))
            {
                return 0;
            }

            var iterator = container.SchIterator_Create();
            try
            {
                // Only the first level is counted; children of children are left out.
                iterator.SetState_IterationDepth(Rt_Schematic.TIterationDepth.eIterateFirstLevel);
                var count = 0;
                for (var child = iterator.FirstSchObject(); child != null; child = iterator.NextSchObject())
                {
                    count++;
                }
                return count;
            }
            finally
            {
                // The iterator is destroyed even when the iteration throws.
                container.SchIterator_Destroy(ref iterator);
            }
        }
        /// <summary>
        /// The corner of the first rectangle and the corner of the second that lie nearest each other.
        /// </summary>
        public static void GetClosestCorners(Rectangle rectangle1, Rectangle rectangle2, out Point location1, out Point location2)
        {
            // Seeding from rectangle1 ensures both outputs are always assigned. The first pair
            // replaces the seed, since any distance is below MaxValue.
            location1 = location2 = rectangle1.Location;
            var shortest = double.MaxValue;
            foreach (var corner1 in Corners(rectangle1))
                foreach (var corner2 in Corners(rectangle2))
                {
                    var distance = Melnotro.GeometryMaker.GeometryUtils.CalculateDistance(corner1, corner2);
                    // Strict less-than means that on a tie the earlier pair wins, in the order
                    // top-left, top-right, bottom-right, bottom-left.
                    if (distance < shortest)
                    {
                        shortest = distance;
                        location1 = corner1;
                        location2 = corner2;
                    }
                }
        }

        /// <summary>
        /// In System.Drawing, Right and Bottom are X+Width and Y+Height, so these are the outer
        /// edge coordinates.
        /// </summary>
        private static Point[] Corners(Rectangle r) => new[] { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };
    }
}
