// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.Layer: a layer of a layout.
using System.Linq;
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Cell
{
    public class Layer : ObjBase, ILayerReadOnly
    {
        protected Layer(string name, LayerType type)
        {
            Name = name;
            Type = type;
        }

        public LayerType Type { get; }
        internal int Id { get; set; }

        public int GetLayerId() => Id;

        public static Layer FindByName(LayerCollection layers, string name) => layers.Layers(LayerTypeSet.AllLayerSet).FirstOrDefault(l => l.GetName() == name);

        public override string Describe() => $"layer {Id} {Name} {Type}";
    }
}
