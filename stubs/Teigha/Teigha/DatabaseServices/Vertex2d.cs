// Stand-in for the Teigha library's Teigha.DatabaseServices.Vertex2d: a vertex of a 2D polyline.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDb2dVertex")]
    public class Vertex2d : Entity
    {
        public Point3d Position { get; set; }
        public double StartWidth { get; set; }
        public double Bulge { get; set; }
    }
}
