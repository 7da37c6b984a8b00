// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.LayerStackEntityType.

namespace Melnotro.LayerStackManager.Integrations
{
    public enum LayerStackEntityType
    {
        Stackup = 1,
        Impedance = 2,
        ViaSpan = 3,
        DrillSpan = 4,
        Board = 5
    }
}
