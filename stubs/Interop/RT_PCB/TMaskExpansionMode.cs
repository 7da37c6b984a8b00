// Stand-in for the host's interop enum RT_PCB.TMaskExpansionMode.
namespace RT_PCB
{
    public enum TMaskExpansionMode
    {
        ATTACHED_RULE,
        MANUAL,
        MASKEXPANSIONMODE_MANUAL,
        MASKEXPANSIONMODE_SOLDERMASKRULE,
        Manual,
        PCB_SolderMask_FollowLayerStack,
        PCB_SolderMask_FollowRules,
        TME_FromRules,
        TME_Manual,
        eFromHoleEdge,
        eMaskExpansionMode_LocalValue,
        eMaskExpansionMode_Manual,
        eMaskExpansionMode_NA,
        eMaskExpansionMode_None,
        eMaskExpansionMode_Rule,
        eMaskExpansionMode_UserDefined,
        eMaskExpansion_Manual,
        eMaskExpansion_Rule,
        eMaskExpansion_Rule_Based,
        eShowCustomExpansionSelections,
        eTenting,
        emManualMode
    }
}
