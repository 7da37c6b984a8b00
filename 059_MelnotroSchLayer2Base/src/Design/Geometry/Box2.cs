using System;

namespace Melnotro.Sch.Layer2Base.Design.Geometry
{
    /// <summary>
    /// Represents a 2D box having left bottom corner at the min of X and Y and
    /// right top corner at the max of X and Y.
    /// </summary>
    public class Box2 : IEquatable<Box2>
    {
        public Point Min { get; }

        public Point Max { get; }

        public Box2(int minX, int minY, int maxX, int maxY)
        {
            this.Min = new Point(minX, minY);
            this.Max = new Point(maxX, maxY);
        }

        /// <summary>
        /// Normalizes the corners so that Min is lower-left and Max is upper-right. For example
        /// (5,1) and (2,4) become Min (2,1) and Max (5,4).
        /// </summary>
        public Box2(Point p1, Point p2)
        {
            bool needToAssignMinAndMax = false;
            int minX, maxX;
            if (p1.X < p2.X)
            {
                minX = p1.X;
                maxX = p2.X;
            }
            else
            {
                minX = p2.X;
                maxX = p1.X;
                needToAssignMinAndMax = true;
            }

            int minY, maxY;
            if (p1.Y < p2.Y)
            {
                minY = p1.Y;
                maxY = p2.Y;
            }
            else
            {
                minY = p2.Y;
                maxY = p1.Y;
                needToAssignMinAndMax = true;
            }

            if (needToAssignMinAndMax)
            {
                // We could do so, because we're constants
                Min = new Point(minX, minY);
                Max = new Point(maxX, maxY);
            }
            else
            {
                // Both coordinates of p1 are already strictly smaller, so the input points are
                // reused.
                Min = p1;
                Max = p2;
            }
        }

        /// <summary>
        /// Strict comparisons mean that points on the edge are not contained. Intersect counts the
        /// edge as well.
        /// </summary>
        public bool Contains(Point point)
        {
            return Min.X < point.X
                && Max.X > point.X
                && Min.Y < point.Y
                && Max.Y > point.Y;
        }

        public bool Contains(Box2 other)
        {
            return Min.X < other.Min.X
                && Max.X > other.Max.X
                && Min.Y < other.Min.Y
                && Max.Y > other.Max.Y;
        }

        /// <summary>
        /// Returns true if the boxes overlap, counting the edges,
        /// so boxes that just touch each other also intersect.
        /// </summary>
        /// <param name="other"> </param>
        /// <returns> true if boxes overlap or touch </returns>
        public bool Intersect(Box2 other)
        {
            return Min.X <= other.Max.X
                && Max.X >= other.Min.X
                && Min.Y <= other.Max.Y
                && Max.Y >= other.Min.Y;
        }

        public bool Intersect(Point point)
        {
            return Min.X <= point.X
                && Max.X >= point.X
                && Min.Y <= point.Y
                && Max.Y >= point.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is Box2 box && Equals(box);
        }

        public bool Equals(Box2 other)
        {
            return other != null 
                   && Min.Equals(other.Min)
                   && Max.Equals(other.Max);
        }

        public override int GetHashCode()
        {
            // Multiplying by 397 before the XOR makes swapped Min and Max hash differently.
            return Min.GetHashCode() * 397 ^ Max.GetHashCode();
        }

        /// <summary>
        /// Grows the box by vector on every side. For example, (0,0)-(10,10) extended by 2 becomes
        /// (-2,-2)-(12,12). A zero vector returns the same instance.
        /// </summary>
        public Box2 Extend(int vector)
        {
            return vector != 0
                       ? new Box2(new Point(Min.X - vector, Min.Y - vector), new Point(Max.X + vector, Max.Y + vector))
                       : this;
        }
    }
}
