// Stand-in for the host's interop interface RT_PCB.IPCB_LinearDiameterDimension.
namespace RT_PCB
{
    public interface IPCB_LinearDiameterDimension : IPCB_LinearDimension
    {
    }
}
