// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.ViaSpanType.

namespace Melnotro.LayerStackManager
{
    public enum ViaSpanType
    {
        Thru,
        Blind,
        Buried
    }
}
