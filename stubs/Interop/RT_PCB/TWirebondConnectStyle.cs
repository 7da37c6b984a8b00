// Stand-in for the host's interop enum RT_PCB.TWirebondConnectStyle.
namespace RT_PCB
{
    public enum TWirebondConnectStyle
    {
        eStyleClipped,
        eWcsBall,
        eWcsWedge
    }
}
