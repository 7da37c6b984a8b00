// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Stackup.ILayerStackStackupProperty.

namespace Melnotro.LayerStackManager.Integrations.Stackup
{
    public interface ILayerStackStackupProperty
    {
    }
}
