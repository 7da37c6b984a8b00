// Stand-in for the host's interop interface RT_PCB.IPCB_Board3D.
namespace RT_PCB
{
    public interface IPCB_Board3D
    {
        bool Is3DRouted();
        IPCB_SketchesGridManager GetState_SketchesGridManager();
    }
}
