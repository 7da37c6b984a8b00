// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.Primitive.PadstackInstance: a placed padstack: a via or a pad.
using Ansys.Ansoft.Edb.Cell;
using Ansys.Ansoft.Edb.Definition;
using Ansys.Ansoft.Edb.Geometry;
using Ansys.Ansoft.Edb.Utility;
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Cell.Primitive
{
    public class PadstackInstance : ObjBase
    {
        private PadstackDef definition;
        private Net net;
        private PointData position;
        private Value rotation;
        private LayerMap layerMap;
        private ILayerReadOnly top, bottom;

        public static PadstackInstance Create(Layout layout, Net net, string name, PadstackDef definition, PointData position, Value rotation) =>
            layout.Add(new PadstackInstance { Name = name, net = net, definition = definition, position = position, rotation = rotation });

        public PadstackDef GetPadstackDef() => definition;
        public Net GetNet() => net;
        public void SetNet(Net newNet) => net = newNet;
        public void SetLayerMap(LayerMap map) => layerMap = map;

        public void SetLayerRange(ILayerReadOnly topLayer, ILayerReadOnly bottomLayer)
        {
            top = topLayer;
            bottom = bottomLayer;
        }

        public override string Describe() =>
            $"padstackinstance {Name} {definition.Name} {net?.Name} {position} {rotation} map {layerMap} range {top?.GetName()}-{bottom?.GetName()}";
    }
}
