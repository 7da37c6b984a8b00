// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Stackup.ILayerStackStackupEntity.

namespace Melnotro.LayerStackManager.Integrations.Stackup
{
    public interface ILayerStackStackupEntity : ILayerStackEntity
    {
        ILayerStackStackupProperty[] LayerProperties { get; }
    }
}
