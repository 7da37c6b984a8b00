// Stand-in for the Teigha library's Teigha.Geometry.Point2d: a point in the plane.
namespace Teigha.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
