// Stand-in for the host's interop interface RT_PCB.IPCB_PlacementGuideSnapPoint.
namespace RT_PCB
{
    public interface IPCB_PlacementGuideSnapPoint : IPCB_RealPlacementGuide
    {
        int GetProperty_X();
        int GetProperty_Y();
        void SetProperty_X(int value);
        void SetProperty_Y(int value);
    }
}
