// Stand-in for the host's enum Melnotro.Edp.Interfaces.WorkspaceManager.TDiffPairNetType.
namespace Melnotro.Edp.Interfaces.WorkspaceManager
{
    // The part of a differential pair a net is: names the tree's callers use for one part share one value.
    public enum TDiffPairNetType
    {
        None,
        NetTypeNone = None,
        eDiffPairNetDefault = None,
        Positive,
        NetTypeP = Positive,
        DiffPairPositive = Positive,
        eDiffPairNetPositive = Positive,
        npcPositive = Positive,
        Negative,
        NetTypeN = Negative,
        DiffPairNegative = Negative,
        eDiffPairNetNegative = Negative,
        npcNegative = Negative
    }
}
