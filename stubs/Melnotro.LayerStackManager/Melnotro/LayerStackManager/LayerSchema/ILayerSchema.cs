// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.LayerSchema.ILayerSchema.
using System;

namespace Melnotro.LayerStackManager.LayerSchema
{
    public interface ILayerSchema
    {
        ILayerTypeMetadata GetTypeMetadata(Guid layerTypeId);
    }
}
