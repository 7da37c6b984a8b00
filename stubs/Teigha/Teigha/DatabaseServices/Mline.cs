// Stand-in for the Teigha library's Teigha.DatabaseServices.Mline: a multiline of vertices.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbMline")]
    public class Mline : Entity
    {
        public Point3dCollection Vertices { get; } = new Point3dCollection();
        public int NumberOfVertices => Vertices.Count;

        public Point3d VertexAt(int index) => Vertices[index];
    }
}
