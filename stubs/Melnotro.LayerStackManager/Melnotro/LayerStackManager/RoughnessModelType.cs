// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.RoughnessModelType.

namespace Melnotro.LayerStackManager
{
    public enum RoughnessModelType
    {
        NoRoughness,
        Huray,
        Groiss
    }
}
