// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.MaterialUsage.

namespace Melnotro.LayerStackManager
{
    public enum MaterialUsage
    {
        CorePreg,
        Coverlay
    }
}
