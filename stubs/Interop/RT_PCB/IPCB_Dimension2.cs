// Stand-in for the host's interop interface RT_PCB.IPCB_Dimension2.
namespace RT_PCB
{
    public interface IPCB_Dimension2 : IPCB_Dimension
    {
        void State_ForceChange();
    }
}
