// Stand-in for the host's interop interface RT_PCB.IPCB_AngularDimension.
namespace RT_PCB
{
    public interface IPCB_AngularDimension : IPCB_Dimension
    {
    }
}
