// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Board.BoardStacksMatchStatus.

namespace Melnotro.LayerStackManager.Integrations.Board
{
    public enum BoardStacksMatchStatus
    {
        Match,
        ThicknessVariance,
        ImpedanceConstraintsMaterialNotCriticalMismatch,
        ImpedanceConstraintsMaterialCriticalMismatch
    }
}
