// Stand-in for the Teigha library's Teigha.DatabaseServices.Leader: a leader line of vertices.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbLeader")]
    public class Leader : Curve
    {
        public Point3dCollection Vertices { get; } = new Point3dCollection();

        public Point3d VertexAt(int index) => Vertices[index];
    }
}
