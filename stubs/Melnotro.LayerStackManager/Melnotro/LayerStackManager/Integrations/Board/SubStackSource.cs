// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Board.SubStackSource.

namespace Melnotro.LayerStackManager.Integrations.Board
{
    public enum SubStackSource
    {
        Template,
        Local
    }
}
