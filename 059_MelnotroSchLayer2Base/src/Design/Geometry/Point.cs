using System;

namespace Melnotro.Sch.Layer2Base.Design.Geometry
{
    /// <summary>
    /// A point of the sheet in internal coordinate units.
    /// </summary>
    public readonly struct Point : IEquatable<Point>, IComparable<Point>
    {
        public static readonly Point Empty = new Point(0, 0);

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }

        public int Y { get; }

        /// <summary>
        /// The offset that takes the second point onto the first.
        /// </summary>
        public static Point Diff(Point point, Point other)
        {
            return new Point(point.X - other.X, point.Y - other.Y);
        }

        public bool Equals(Point other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is Point point && Equals(point);
        }

        public override int GetHashCode()
        {
            return X * 397 ^ Y;
        }

        public static bool operator ==(Point left, Point right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Point left, Point right)
        {
            return !left.Equals(right);
        }

        public Point MoveBy(int dx, int dy)
        {
            return new Point(X + dx, Y + dy);
        }

        /// <summary>
        /// Orders by X, then by Y.
        /// </summary>
        public int CompareTo(Point other)
        {
            return X != other.X ? X.CompareTo(other.X) : Y.CompareTo(other.Y);
        }

        /// <summary>
        /// The direction to the other point in degrees, 0 to 360, counter-clockwise from the X axis.
        /// </summary>
        public double GetAngle(Point other)
        {
            double angle = Math.Atan2((double)other.Y - Y, (double)other.X - X) * 180 / Math.PI;
            return angle < 0 ? angle + 360 : angle;
        }

        /// <summary>
        /// Horizontal, vertical or any other direction to the other point.
        /// </summary>
        public AngleType GetAngleType(Point other)
        {
            if (Y == other.Y)
                return AngleType.eDeg0;
            return X == other.X ? AngleType.eDeg90 : AngleType.eOther;
        }

        public override string ToString()
        {
            return $"({X}, {Y})";
        }
    }
}
