// Stand-in for the Teigha library's Teigha.DatabaseServices.Circle: a circle.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbCircle")]
    public class Circle : Curve
    {
        public Point3d Center { get; set; }
        public double Radius { get; set; }
    }
}
