/*
 * Integer-point plane geometry that measures how far a point lies from a line or segment and finds
 * the nearest point on it. Infinite lines use general-form coefficients a·x + b·y + c = 0:
 * CalculateNearestPointBeingPartOfLine builds those for the line, then for a perpendicular through
 * the point, and intersects the two by Cramer's rule, rounding to whole coordinates. The segment
 * methods clamp to an endpoint when the perpendicular foot falls outside, treat vertical and
 * horizontal segments apart, and GetNearestPointBeingLine calls the line routine only for the
 * interior case.
 */
using System;
using System.Drawing;

namespace Melnotro.Comparison.Geometry
{
    public static class GeometryUtils
    {
        /// <summary>
        /// Measures to the infinite line through point1 and point2, not to the segment, as |a·x +
        /// b·y + c| / √(a² + b²). For the line (0,0)–(4,2) the coefficients are a = −2, b = 4, c =
        /// 0, so point (0,5) gives 20 / √20 ≈ 4.47.
        /// </summary>
        public static double CalculateDistanceFromPointToLine(Point pointToCheck, Point point1, Point point2)
        {
            CalculateEquationOfLineCoefficients(point1, point2, out long a, out long b, out long c);

            long upperValue = Math.Abs(a * pointToCheck.X + b * pointToCheck.Y + c);
            double lowerValue = Math.Sqrt(Math.Pow(a, 2) + Math.Pow(b, 2));

            return upperValue/lowerValue;
        }

        /// <summary>
        /// Returns the foot of the perpendicular from srcPoint onto the infinite line, rounded to
        /// whole coordinates; it may lie beyond either endpoint.
        /// </summary>
        public static Point CalculateNearestPointBeingPartOfLine(Point srcPoint, Point point1, Point point2)
        {
            CalculateEquationOfLineCoefficients(point1, point2, out long a1, out long b1, out long c1);
            CalculateEquationOfPerpendicularLineCrossingPointCoefficients(srcPoint, a1, b1, out double a2, out double b2,
                out double c2);

            return CalculateCommonPointOfTwoLines(a1, b1, c1, a2, b2, c2);
        }

        /// <summary>
        /// Sets a = y1 − y2, b = x2 − x1 and c = −a·x1 − b·y1, so both given points satisfy a·x +
        /// b·y + c = 0; (0,0) and (4,2) give −2x + 4y = 0. The products for c are computed in long.
        /// </summary>
        public static void CalculateEquationOfLineCoefficients(Point lineToCheckPoint1, Point lineToCheckPoint2, out long a, out long b, out long c)
        {
            a = (lineToCheckPoint1.Y - lineToCheckPoint2.Y);
            b = (lineToCheckPoint2.X - lineToCheckPoint1.X);
            c = (a * -lineToCheckPoint1.X) + (b * -lineToCheckPoint1.Y);
        }

        public static void CalculateEquationOfPerpendicularLineCrossingPointCoefficients(Point pointToCross, long a1, long b1,
                    out double a2, out double b2, out double c2)
        {

            // A horizontal input line (a1 = 0) gets the vertical perpendicular x = pointToCross.X.
            if (a1 == 0)
            {
                a2 = 1;
                b2 = 0;
                c2 = -pointToCross.X;
                return;
            }

            // A vertical input line (b1 = 0) gets the horizontal perpendicular y = pointToCross.Y.
            if (b1 == 0)
            {
                a2 = 0;
                b2 = 1;
                c2 = -pointToCross.Y;
                return;
            }

            // The input line's slope is −a1/b1, which equals a1 when b1 is −1. The perpendicular
            // takes the negative reciprocal, written as slope·x − y + c = 0 with c = Y − slope·X.
            // For (0,0)–(4,2) and point (0,5) the slopes are 0.5 and −2 and c = 5, giving y = −2x
            // + 5.
            double a = b1 == -1 ? a1 : -((double)a1 / (double)b1);
            double b = -(1 / a);
            double c = -(b * pointToCross.X + (-1) * pointToCross.Y);

            a2 = b;
            b2 = -1;
            c2 = c;
        }

        /// <summary>
        /// Solves a1·x + b1·y = −c1 and a2·x + b2·y = −c2 by Cramer's rule. In the running example
        /// d = 10, dx = 20 and dy = 10, so the crossing is (2,1), which lies on both y = x/2 and y
        /// = −2x + 5.
        /// </summary>
        public static Point CalculateCommonPointOfTwoLines(long a1, long b1, long c1,
                    double a2, double b2, double c2)
        {
            double d = a1 * b2 - a2 * b1;
            double dx = b2 * -c1 - b1 * -c2;
            double dy = a1 * -c2 - a2 * -c1;

            // Each quotient is rounded to the nearest whole coordinate before the cast, instead of
            // being truncated toward zero.
            int x = (int)(dx / d).RoundStd(0);
            int y = (int)(dy / d).RoundStd(0);

            return new Point(x, y);
        }

        /// <summary>
        /// Midpoints go away from zero, so 2.5 becomes 3 and −2.5 becomes −3, unlike Math.Round's
        /// default, which sends 2.5 to 2.
        /// </summary>
        public static double RoundStd(this double a, int digits) => Math.Round(a, digits, MidpointRounding.AwayFromZero);

        /// <summary>
        /// Gives the distance to the closed segment: to the nearer endpoint when the perpendicular
        /// foot falls outside it, otherwise the perpendicular distance. Equal endpoints take the
        /// vertical branch and give the distance to that single point.
        /// </summary>
        public static double PointToLineDistance(Point point, Point lineP1, Point lineP2)
        {
            // A vertical segment would make the slope below divide by zero, so vertical and
            // horizontal segments are measured by the simpler helpers.
            if (lineP1.X == lineP2.X)
            {
                return PointToLineDistanceVertical(point, lineP1, lineP2);
            }

            if (lineP1.Y == lineP2.Y)
            {
                return PointToLineDistanceHorizontal(point, lineP1, lineP2);
            }

            // Swapping both coordinates exchanges the endpoints so that lineP1 is leftmost; Point
            // is a struct, so only this method's copies change.
            if (lineP1.X > lineP2.X)
            {
                SwapCoordsX(ref lineP1, ref lineP2);
                SwapCoordsY(ref lineP1, ref lineP2);
            }

            var m = ((double)lineP2.Y - lineP1.Y) / ((double)lineP2.X - lineP1.X);
            var m2k = Sqr(m) + 1;
            // Finds the x of the perpendicular foot on y = y1 + m(x − x1). For (0,0)–(4,2), m =
            // 0.5, so point (0,5) gives 2.5 / 1.25 = 2, inside [0,4], while point (10,0) gives 8,
            // past the right end, and the result is then the distance to (4,2), √40 ≈ 6.32.
            var x0d = (point.X + m * point.Y + Sqr(m) * lineP1.X - m * lineP1.Y) / m2k;

            if (x0d < lineP1.X)
            {
                return Distance(point, lineP1);
            }

            if (x0d > lineP2.X)
            {
                return Distance(point, lineP2);
            }

            // Computes the perpendicular distance |m·x − y − m·x1 + y1| / √(m² + 1); for point
            // (0,5) this is 5 / √1.25 ≈ 4.47, matching the line-only method.
            return Math.Abs(m * point.X - point.Y - m * lineP1.X + lineP1.Y) / Math.Sqrt(m2k);
        }

        /// <summary>
        /// Uses the same endpoint ordering and projection test as PointToLineDistance but returns
        /// the point itself. The interior case goes through the rounding line routine, so each
        /// coordinate may be up to half a unit off the exact foot.
        /// </summary>
        public static Point GetNearestPointBeingLine(Point point, Point lineP1, Point lineP2)
        {
            if (lineP1.X == lineP2.X)
            {
                return GetNearestPointBeingLineVertical(point, lineP1, lineP2);
            }

            if (lineP1.Y == lineP2.Y)
            {
                return GetNearestPointBeingLineHorizontal(point, lineP1, lineP2);
            }

            if (lineP1.X > lineP2.X)
            {
                SwapCoordsX(ref lineP1, ref lineP2);
                SwapCoordsY(ref lineP1, ref lineP2);
            }

            var m = (lineP2.Y - (double)lineP1.Y) / (lineP2.X - lineP1.X);
            var m2k = Sqr(m) + 1;
            var x0d = (point.X + m * point.Y + Sqr(m) * lineP1.X - m * lineP1.Y) / m2k;

            if (x0d < lineP1.X)
            {
                return lineP1;
            }

            if (x0d > lineP2.X)
            {
                return lineP2;
            }

            return CalculateNearestPointBeingPartOfLine(point, lineP1, lineP2);
        }

        private static double PointToLineDistanceVertical(Point point, Point lineP1, Point lineP2)
        {
            if (lineP1.Y > lineP2.Y)
            {
                SwapCoordsY(ref lineP1, ref lineP2);
            }

            // Within the segment's Y span the nearest point is level with the point, so only the X
            // difference counts; outside it, the nearer endpoint is measured.
            if (point.Y >= lineP1.Y && point.Y <= lineP2.Y)
            {
                return Math.Abs(point.X - lineP1.X);
            }

            return point.Y < lineP1.Y ? Distance(lineP1, point) : Distance(lineP2, point);
        }

        private static Point GetNearestPointBeingLineVertical(Point point, Point lineP1, Point lineP2)
        {
            if (lineP1.Y > lineP2.Y)
            {
                SwapCoordsY(ref lineP1, ref lineP2);
            }

            if (point.Y >= lineP1.Y && point.Y <= lineP2.Y)
            {
                return new Point(lineP1.X, point.Y);
            }

            return point.Y < lineP1.Y ? lineP1 : lineP2;
        }

        private static double PointToLineDistanceHorizontal(Point point, Point lineP1, Point lineP2)
        {
            if (lineP1.X > lineP2.X)
            {
                SwapCoordsX(ref lineP1, ref lineP2);
            }

            // Mirrors the vertical case: within the X span only the Y difference counts.
            if (point.X >= lineP1.X && point.X <= lineP2.X)
            {
                return Math.Abs(point.Y - lineP1.Y);
            }

            return point.X < lineP1.X ? Distance(lineP1, point) : Distance(lineP2, point);
        }

        private static Point GetNearestPointBeingLineHorizontal(Point point, Point lineP1, Point lineP2)
        {
            if (lineP1.X > lineP2.X)
            {
                SwapCoordsX(ref lineP1, ref lineP2);
            }

            if (point.X >= lineP1.X && point.X <= lineP2.X)
            {
                return new Point(point.X, lineP1.Y);
            }

            return point.X < lineP1.X ? lineP1 : lineP2;
        }

        /// <summary>
        /// Swaps only X. Callers pair it with SwapCoordsY to exchange whole points, while the
        /// vertical and horizontal helpers need just one of the two because their other coordinate
        /// is already equal.
        /// </summary>
        public static void SwapCoordsX(ref Point p1, ref Point p2)
        {
            var x = p1.X;
            p1.X = p2.X;
            p2.X = x;
        }

        public static void SwapCoordsY(ref Point p1, ref Point p2)
        {
            var y = p1.Y;
            p1.Y = p2.Y;
            p2.Y = y;
        }

        public static double Sqr(double arg)
        {
            return arg * arg;
        }

        public static double Distance(Point point1, Point point2)
        {
            return Math.Sqrt(Sqr(point2.X - point1.X) + Sqr(point2.Y - point1.Y));
        }
    }
}
