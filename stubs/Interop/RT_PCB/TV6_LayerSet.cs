// Stand-in for the host's interop struct RT_PCB.TV6_LayerSet: a set of V6 layers for iterator filters.
using System.Collections.Generic;

namespace RT_PCB
{
    public struct TV6_LayerSet
    {
        private readonly HashSet<TV6_Layer> layers;

        public TV6_LayerSet(IEnumerable<TV6_Layer> layers)
        {
            this.layers = new HashSet<TV6_Layer>(layers);
        }

        public bool Contains(TV6_Layer layer) => layers != null && layers.Contains(layer);
    }
}
