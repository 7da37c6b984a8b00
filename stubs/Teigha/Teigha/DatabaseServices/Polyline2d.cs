// Stand-in for the Teigha library's Teigha.DatabaseServices.Polyline2d: a 2D polyline whose vertices are objects of their own.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDb2dPolyline")]
    public class Polyline2d : Curve, IEnumerable<ObjectId>
    {
        private readonly List<Vertex2d> vertices = new List<Vertex2d>();
        public bool Closed { get; set; }
        public double ConstantWidth { get; set; }

        public void AppendVertex(Vertex2d vertex) => vertices.Add(vertex);

        public IEnumerator<ObjectId> GetEnumerator() => vertices.Select(v => v.ObjectId).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
