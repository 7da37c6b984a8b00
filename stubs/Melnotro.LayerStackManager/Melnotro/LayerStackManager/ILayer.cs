// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.ILayer.
using System;
using Melnotro.LayerStackManager.LayerSchema;

namespace Melnotro.LayerStackManager
{
    public interface ILayer
    {
        Guid Id { get; }
        LayerId LayerId { get; }
        ILayerTypeMetadata TypeMetadata { get; }
        ILayer GetLayerAbove(bool masterOnly);
        ILayer GetLayerBelow(bool masterOnly);
    }
}
