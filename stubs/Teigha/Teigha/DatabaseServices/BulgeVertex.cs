// Stand-in for the Teigha library's Teigha.DatabaseServices.BulgeVertex: a polyline vertex with its bulge.
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public class BulgeVertex
    {
        public BulgeVertex(Point2d vertex, double bulge)
        {
            Vertex = vertex;
            Bulge = bulge;
        }

        public Point2d Vertex { get; }
        public double Bulge { get; }
    }
}
