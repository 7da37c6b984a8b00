// Stand-in for the Teigha library's Teigha.DatabaseServices.Trace: a trace of four corner points.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbTrace")]
    public class Trace : Entity
    {
        public Point3d[] Points { get; } = new Point3d[4];

        public Point3d GetPointAt(int index) => Points[index];
    }
}
