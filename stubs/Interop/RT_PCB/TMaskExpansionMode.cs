// Stand-in for the host's interop enum RT_PCB.TMaskExpansionMode.
// The callers name the rule and manual modes in several ways: each such name is the same value;
// a fresh object follows the rules (0).
namespace RT_PCB
{
    public enum TMaskExpansionMode
    {
        ATTACHED_RULE = eMaskExpansionMode_Rule,
        MANUAL = eMaskExpansionMode_Manual,
        MASKEXPANSIONMODE_MANUAL = eMaskExpansionMode_Manual,
        MASKEXPANSIONMODE_SOLDERMASKRULE = eMaskExpansionMode_Rule,
        Manual = eMaskExpansionMode_Manual,
        PCB_SolderMask_FollowLayerStack = 5,
        PCB_SolderMask_FollowRules = 6,
        TME_FromRules = eMaskExpansionMode_Rule,
        TME_Manual = eMaskExpansionMode_Manual,
        eFromHoleEdge = 9,
        eMaskExpansionMode_LocalValue = 10,
        eMaskExpansionMode_Manual = 11,
        eMaskExpansionMode_NA = 12,
        eMaskExpansionMode_None = 13,
        eMaskExpansionMode_Rule = 0,
        eMaskExpansionMode_UserDefined = 15,
        eMaskExpansion_Manual = eMaskExpansionMode_Manual,
        eMaskExpansion_Rule = eMaskExpansionMode_Rule,
        eMaskExpansion_Rule_Based = eMaskExpansionMode_Rule,
        eShowCustomExpansionSelections = eMaskExpansionMode_Manual,
        eTenting = 20,
        emManualMode = eMaskExpansionMode_Manual
    }
}
