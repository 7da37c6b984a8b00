// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.ILayerStackInfo.
using System;
using System.Collections.Generic;

namespace Melnotro.LayerStackManager
{
    public interface ILayerStackInfo
    {
        ILayer TopElectricLayer { get; }
        ILayer BotElectricLayer { get; }
        ILayer TopSolderMaskLayer { get; }
        ILayer BotSolderMaskLayer { get; }
        IReadOnlyCollection<ILayer> MasterLayers { get; }
        IReadOnlyCollection<ILayer> AllLayers { get; }
        ILayer GetLayer(Guid layerId);
        int GetMasterLayerIndex(Guid? layerId);
        int GetMasterLayerIndex(ILayer layer);
    }
}
