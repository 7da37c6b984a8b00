// Stand-in for the host's interop interface RT_PCB.IPCB_PlacementGuide.
namespace RT_PCB
{
    public interface IPCB_PlacementGuide
    {
        System.IntPtr I_ObjectAddress();
        object GetOwnerBoard();
    }
}
