// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.ILayerStackManagerEntity.
using Melnotro.Data.Dimensional;

namespace Melnotro.LayerStackManager.Integrations
{
    public interface ILayerStackManagerEntity
    {
        DimPreferences DimPreferences { get; }
        bool IsRigidFlex2 { get; }
        bool IsSingleLayerMode { get; }
        LayerStackEntityType GetEntityType();
    }
}
