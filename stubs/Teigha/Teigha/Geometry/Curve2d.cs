// Stand-in for the Teigha library's Teigha.Geometry.Curve2d: a plane curve from a start to an end point.
namespace Teigha.Geometry
{
    public class Curve2d
    {
        public Point2d StartPoint { get; set; }
        public Point2d EndPoint { get; set; }
    }
}
