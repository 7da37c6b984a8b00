// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Module.IppIntegration.Adapters.ViaSpanItem.
using System;
using Melnotro.LayerStackManager;

namespace Melnotro.LayerStackManager.Module.IppIntegration.Adapters
{
    public class ViaSpanItem
    {
        public ViaSpanItem(ViaSpanType type, string name)
        {
            Type = type;
            Name = name;
        }

        public ViaSpanType Type { get; }

        public string Name { get; }
    }
}
