/*
 * Static geometry helpers: a tolerance test for doubles, snapping an integer coordinate to the
 * nearest multiple of a grid size, and distance and midpoint between two TLocation points.
 * Distance and midpoint handle points sharing an X or Y value separately, so axis-aligned pairs
 * use a plain coordinate difference or a copied coordinate instead of the general formula.
 */
using System;

namespace Melnotro.Sch.Base
{
    public static class GeomUtils
    {
        public const double DoubleTolerance = 1e-6;

        public static bool RealNumEqual(double r1, double r2)
        {
            // The comparison is strict, so a difference of exactly 1e-6 counts as unequal.
            return Math.Abs(r1 - r2) < DoubleTolerance;
        }
        
        public static int SnapToGrid(this int location, int gridSize)
        {
            // A gridSize of zero throws DivideByZeroException here, and a negative location gives
            // a negative remainder.
            var offset = location % gridSize;
            if (offset == 0)
            {
                return location;
            }

            if (offset < 0)
            {
                // Shifting the offset into 0..gridSize-1 lets negatives snap the same way: -7 with
                // grid 5 gives -2, then 3, so the result is -5.
                offset += gridSize;                
            }
            
            // Rounds to the nearer grid line, with ties going down: 8 with grid 5 gives offset 3
            // and returns 10, and 2 with grid 4 returns 0.
            return location + (offset > gridSize / 2 ? gridSize - offset : -offset);
        }
        
        /// <summary>
        /// Correctly calculates distance between 2 points
        /// taking the orthogonal points into account
        /// </summary>
        public static double CalculateDistance(rt_basic.TLocation point1, rt_basic.TLocation point2)
        {
            // Points on one vertical or horizontal line skip the square root and return the
            // absolute coordinate difference.
            if (point1.X == point2.X)
            {
                return Math.Abs(point1.Y - point2.Y);
            }

            if (point1.Y == point2.Y)
            {
                return Math.Abs(point1.X - point2.X);
            }

            double dx = point2.X - point1.X;
            double dy = point2.Y - point1.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
        
        /// <summary>
        /// Correctly calculates center between 2 points
        /// taking the orthogonal points into account
        /// </summary>
        public static rt_basic.TLocation CalculateCenter(rt_basic.TLocation point1, rt_basic.TLocation point2)
        {
            var result = new rt_basic.TLocation();
            
            if (point1.X == point2.X)
            {
                result.X = point1.X;
                // The midpoint is the smaller coordinate plus half the span, while the shared X is
                // copied unchanged.
                result.Y = Math.Min(point1.Y, point2.Y) + Math.Abs(point1.Y - point2.Y) / 2;
            } else if (point1.Y == point2.Y)
            {
                result.X = Math.Min(point1.X, point2.X) + Math.Abs(point1.X - point2.X) / 2;
                result.Y = point1.Y;
            }
            else
            {
                result.X = Math.Min(point1.X, point2.X) + Math.Abs(point1.X - point2.X) / 2;
                result.Y = Math.Min(point1.Y, point2.Y) + Math.Abs(point1.Y - point2.Y) / 2;
            }

            return result;          
            
        }
    }
}
