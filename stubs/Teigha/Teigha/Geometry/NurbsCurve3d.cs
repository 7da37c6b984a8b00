// Stand-in for the Teigha library's Teigha.Geometry.NurbsCurve3d: the NURBS data of a spline.
namespace Teigha.Geometry
{
    public class NurbsCurve3d
    {
        public DoubleCollection Knots { get; } = new DoubleCollection();

        public DoubleCollection GetKnots() => Knots;
    }
}
