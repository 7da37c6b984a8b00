// Stand-in for the host's interop enum RT_PCB.TRoutingWidthMode.
namespace RT_PCB
{
    public enum TRoutingWidthMode
    {
        wmUserDefined,
        eRoutingWidthMode_Minimum,
        eRoutingWidthMode_UseRuleWidth,
        eRoutingWidthMode_UseRuleMax,
        eRoutingWidthMode_UserDefined
    }
}
