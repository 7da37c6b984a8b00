// Stand-in for the host's interop enum RT_PCB.TRoutingWidthMode.
namespace RT_PCB
{
    public enum TRoutingWidthMode
    {
        eRoutingWidthMode_UserDefined,
        eRoutingWidthMode_Minimum,
        eRoutingWidthMode_UseRuleWidth,
        eRoutingWidthMode_UseRuleMax,

        // Other names the routing panels give the same modes: the rule's minimum, preferred and
        // maximum width, and a width typed in.
        wmUserDefined = eRoutingWidthMode_UserDefined,
        rwmMin = eRoutingWidthMode_Minimum,
        rwmPreferred = eRoutingWidthMode_UseRuleWidth,
        rwmMax = eRoutingWidthMode_UseRuleMax,
        rwmUserDefined = eRoutingWidthMode_UserDefined,
        emRoutingWidthModeMin = eRoutingWidthMode_Minimum,
        emRoutingWidthModePreferred = eRoutingWidthMode_UseRuleWidth,
        emRoutingWidthModeMax = eRoutingWidthMode_UseRuleMax,
        emRoutingWidthModeManual = eRoutingWidthMode_UserDefined,
        eWMMinimum = eRoutingWidthMode_Minimum,
        eWMPreferred = eRoutingWidthMode_UseRuleWidth,
        eWMMaximum = eRoutingWidthMode_UseRuleMax,
        eWMManual = eRoutingWidthMode_UserDefined
    }
}
