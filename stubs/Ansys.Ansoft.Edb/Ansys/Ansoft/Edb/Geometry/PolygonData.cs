// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Geometry.PolygonData: a closed or open outline of points.
using System.Collections.Generic;

namespace Ansys.Ansoft.Edb.Geometry
{
    public class PolygonData
    {
        public PolygonData(IList<PointData> points, bool closed)
        {
            Points = new List<PointData>(points);
            IsClosed = closed;
        }

        public List<PointData> Points { get; }
        public bool IsClosed { get; }

        public override string ToString() => (IsClosed ? "closed" : "open") + " " + string.Join(" ", Points);
    }
}
