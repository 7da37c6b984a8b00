// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.Primitive.Path: a trace of a width along points or an arc on a layer.
using System.Collections.Generic;
using Ansys.Ansoft.Edb.Cell;
using Ansys.Ansoft.Edb.Geometry;
using Ansys.Ansoft.Edb.Utility;
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Cell.Primitive
{
    public class Path : ObjBase
    {
        private string layer, geometry;
        private Net net;
        private Value width;

        public static Path Create(Layout layout, string layerName, Net net, Value width, IList<PointData> points) =>
            layout.Add(new Path { layer = layerName, net = net, width = width, geometry = string.Join(" ", points) });

        public static Path Create(Layout layout, string layerName, Net net, Value width, ArcData arc) =>
            layout.Add(new Path { layer = layerName, net = net, width = width, geometry = arc.ToString() });

        public override string Describe() => $"path {layer} {net?.Name} {width} {geometry}";
    }
}
