// Stand-in for the host's interop enum RT_PCB.TDaisyChainStyle.
namespace RT_PCB
{
    public enum TDaisyChainStyle
    {
        eLoad,
        eTerminator,
        eSource,
        C_DCLoad,
        C_DCTerminator,
        C_DCSource,
        eDaisyChainNone
    }
}
