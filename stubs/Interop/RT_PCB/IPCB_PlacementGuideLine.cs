// Stand-in for the host's interop interface RT_PCB.IPCB_PlacementGuideLine.
namespace RT_PCB
{
    public interface IPCB_PlacementGuideLine : IPCB_RealPlacementGuide
    {
        bool IsHorizontal();
        bool IsVertical();
        bool IsPlus45Degrees();
        bool IsMinus45Degrees();
        int GetProperty_X();
        int GetProperty_Y();
        void MoveOriginTo(int x, int y);
        void SetOrigin(int x, int y);
    }
}
