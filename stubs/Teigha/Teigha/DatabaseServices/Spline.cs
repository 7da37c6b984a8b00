// Stand-in for the Teigha library's Teigha.DatabaseServices.Spline: a spline of control points, weights and knots.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbSpline")]
    public class Spline : Curve
    {
        public Point3dCollection ControlPoints { get; } = new Point3dCollection();
        public DoubleCollection Weights { get; } = new DoubleCollection();
        public NurbsCurve3d NurbsData { get; } = new NurbsCurve3d();
        public bool IsRational => Weights.Count > 0;
        public int NumControlPoints => ControlPoints.Count;

        public Point3d GetControlPointAt(int index) => ControlPoints[index];
        public double WeightAt(int index) => IsRational ? Weights[index] : 1.0;
    }
}
