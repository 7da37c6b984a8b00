// Stand-in for the host's interop interface RT_PCB.IPCB_RadialDiameterDimension.
namespace RT_PCB
{
    public interface IPCB_RadialDiameterDimension : IPCB_RadialDimension
    {
    }
}
