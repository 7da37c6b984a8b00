// Stand-in for the Teigha library's Teigha.DatabaseServices.Wipeout: a wipeout bounded by vertices.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbWipeout")]
    public class Wipeout : Entity
    {
        public Point3dCollection Vertices { get; } = new Point3dCollection();

        public Point3dCollection GetVertices() => Vertices;
    }
}
