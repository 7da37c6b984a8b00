// Stand-in for the Teigha library's Teigha.DatabaseServices.Solid: a filled shape of four corner points.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbSolid")]
    public class Solid : Entity
    {
        public Point3d[] Points { get; } = new Point3d[4];

        public Point3d GetPointAt(short index) => Points[index];
    }
}
