// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.DataModel.ILayerDataCollection.
using System;

namespace Melnotro.LayerStackManager.Implementation.DataModel
{
    public interface ILayerDataCollection
    {
        ILayer GetByKey(Guid layerId);
    }
}
