// Stand-in for the host's interop interface RT_PCB.IPCB_BoardRegion.
namespace RT_PCB
{
    public interface IPCB_BoardRegion : IPCB_Region2
    {
        bool GetState_InBoard();
        void MoveToXY(int x, int y);
        void MoveByXY(int dx, int dy);
        bool IsAddCoverlayRegionsAvailable();
        void AddCoverlayRegions();
        bool IsRemoveCoverlayRegionsAvailable();
        void RemoveCoverlayRegions();
        IPCB_LayerStack GetState_LayerStack();
        void SetState_LayerStack(IPCB_LayerStack value);
        bool GetState_Locked3D();
        bool GetState_CustomCoverlays();
        void SetState_CustomCoverlays(bool value);
        int GetState_Priority();
        void SetState_Priority(int value);
    }
}
