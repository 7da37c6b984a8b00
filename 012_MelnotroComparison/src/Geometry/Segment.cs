/*
 * Pairs two endpoints as an immutable tuple; equality and hashing compare only the points, never
 * Handle.
 */
using System;
using System.Drawing;

namespace Melnotro.Comparison.Geometry
{
    public class Segment : Tuple<Point, Point>
    {
        public Segment(Point p1, Point p2) : base(p1, p2)
        {
        }

        public Point Point1 => Item1;

        public Point Point2 => Item2;

        public string Handle { get; set; }
    }
}
