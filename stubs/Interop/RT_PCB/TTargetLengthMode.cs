// Stand-in for the host's interop enum RT_PCB.TTargetLengthMode.
namespace RT_PCB
{
    public enum TTargetLengthMode
    {
        FromDiffPairs,
        FromNet,
        FromRules,
        Manual,
        _Max,
        eBoardDiffPairAccordion,
        ePairMode,
        eTG_SourceNetAsTargetLength,
        eTG_TargetNetAsDifferentialGroup,
        eTargetLengthMode_DiffPair,
        eTargetLengthMode_DiffPairs,
        eTargetLengthMode_MatchSelectedDifferentialPair,
        eTargetLengthMode_MatchSelectedNet,
        eTargetLengthMode_MatchedLengthRange,
        eTargetLengthMode_Net,
        eTargetLengthMode_Recent,
        eTargetLengthMode_Rules,
        eTargetLengthMode_SingleNet,
        eUseLineSpacing,
        tlmNetLength
    }
}
