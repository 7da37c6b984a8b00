// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.LayerCollection: the ordered layers of a layout, top first.
using System.Collections.Generic;
using System.Linq;

namespace Ansys.Ansoft.Edb.Cell
{
    public class LayerCollection
    {
        private readonly List<Layer> layers = new List<Layer>();

        public void AddLayerBottom(Layer layer)
        {
            layer.Id = layers.Count;
            layers.Add(layer);
        }

        public IEnumerable<Layer> Layers(LayerTypeSet set) =>
            layers.Where(l => set == LayerTypeSet.AllLayerSet || l.Type == LayerType.SignalLayer).ToList();
    }
}
