// Stand-in for the host's interop interface PCBInterfaces.IPCB_Board2.
namespace PCBInterfaces
{
    public interface IPCB_Board2 : RT_PCB.IPCB_Board
    {
        RT_PCB.IPCB_PinPairsManager GetState_PinPairsManager();
        RT_PCB.TDesignatorDisplayMode GetState_DesignatorDisplayMode();
        object GetState_GraphicalView();
        GraphicalInterface.IGraphicalView GetState_MainGraphicalView();
        void Update_PCBGraphicalView(bool refresh, bool redraw);
    }
}
