// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.ImpedanceProfileType.

namespace Melnotro.LayerStackManager
{
    public enum ImpedanceProfileType
    {
        TL_SINGLE,
        TL_DIFF,
        TL_SINGLE_COPLANAR,
        TL_DIFF_COPLANAR
    }
}
