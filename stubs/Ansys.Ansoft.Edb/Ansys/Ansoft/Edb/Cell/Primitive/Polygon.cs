// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.Primitive.Polygon: a filled outline on a layer.
using Ansys.Ansoft.Edb.Cell;
using Ansys.Ansoft.Edb.Geometry;
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Cell.Primitive
{
    public class Polygon : ObjBase
    {
        private string layer;
        private Net net;
        private PolygonData polygon;

        public static Polygon Create(Layout layout, string layerName, Net net, PolygonData polygonData) =>
            layout.Add(new Polygon { layer = layerName, net = net, polygon = polygonData });

        public override string Describe() => $"polygon {layer} {net?.Name} {polygon}";
    }
}
