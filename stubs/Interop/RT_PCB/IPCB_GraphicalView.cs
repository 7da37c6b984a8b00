// Stand-in for the host's interop interface RT_PCB.IPCB_GraphicalView.
namespace RT_PCB
{
    public interface IPCB_GraphicalView
    {
        GraphicalInterface.TPCBViewMode GetState_ViewMode();
    }
}
