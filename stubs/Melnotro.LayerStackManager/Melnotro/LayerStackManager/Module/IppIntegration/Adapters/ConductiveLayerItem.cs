// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Module.IppIntegration.Adapters.ConductiveLayerItem.
using System;
using Melnotro.LayerStackManager;

namespace Melnotro.LayerStackManager.Module.IppIntegration.Adapters
{
    public class ConductiveLayerItem
    {
        public ConductiveLayerItem(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }
    }
}
