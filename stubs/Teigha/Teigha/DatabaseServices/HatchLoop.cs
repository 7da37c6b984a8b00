// Stand-in for the Teigha library's Teigha.DatabaseServices.HatchLoop: a boundary loop of a hatch: a polyline of bulge vertices, or curves.
using System.Collections.Generic;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public class HatchLoop
    {
        public BulgeVertexCollection Polyline { get; } = new BulgeVertexCollection();
        public List<Curve2d> Curves { get; } = new List<Curve2d>();
        public bool IsPolyline => Curves.Count == 0;
    }
}
