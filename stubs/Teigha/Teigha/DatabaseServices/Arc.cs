// Stand-in for the Teigha library's Teigha.DatabaseServices.Arc: an arc about a centre from a start to an end angle, in radians.
using System;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbArc")]
    public class Arc : Curve
    {
        public Point3d Center { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public Vector3d Normal { get; set; } = new Vector3d(0, 0, 1);

        public override Point3d StartPoint => At(StartAngle);
        public override Point3d EndPoint => At(EndAngle);

        private Point3d At(double angle) => new Point3d(Center.X + Radius * Math.Cos(angle), Center.Y + Radius * Math.Sin(angle), Center.Z);
    }
}
