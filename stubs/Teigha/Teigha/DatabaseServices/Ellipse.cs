// Stand-in for the Teigha library's Teigha.DatabaseServices.Ellipse: an ellipse or elliptical arc.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbEllipse")]
    public class Ellipse : Curve
    {
        /// <summary>
        /// Every value here is stored on its own, so setting one leaves the rest unchanged, unlike
        /// Teigha, where the axes, radii, ratio, angles and parameters all derive from one ellipse.
        /// </summary>
        public Point3d Center { get; set; }
        public Vector3d MajorAxis { get; set; }
        public Vector3d MinorAxis { get; set; }
        public Vector3d Normal { get; set; } = new Vector3d(0, 0, 1);
        public double MajorRadius { get; set; }
        public double MinorRadius { get; set; }
        public double RadiusRatio { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public double StartParam { get; set; }
        public double EndParam { get; set; }
    }
}
