// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.IStackup.
using System;

namespace Melnotro.LayerStackManager
{
    public interface IStackup
    {
        ILayerStackInfo GetLayerStackInfo(Guid stackId);
    }
}
