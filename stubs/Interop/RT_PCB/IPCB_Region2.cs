// Stand-in for the host's interop interface RT_PCB.IPCB_Region2.
namespace RT_PCB
{
    public interface IPCB_Region2 : IPCB_Region
    {
        bool GetState_Enabled_vPolygon();
        IPCB_Polygon GetState_Polygon();
        bool GetState_TearDrop();
        double GetTrisArea();
        int GetState_SelfIntersectionsCount();
        void SetState_Name(string value);
        int GetState_ArcApproximation();
        void SetState_ArcApproximation(int value);
        int GetState_X();
        int GetState_Y();
        void MoveToXY(int x, int y);
        void SetState_Kind(TRegionKind value);
        int GetState_CavityHeight();
        void SetState_CavityHeight(int value);
        void SetState_SnapPoint(int index, TCoordPoint point);
        void AddSnapPoint(TCoordPoint point);
        void DeleteSnapPoint(int index);
        TCoordPoint GetState_SnapPoint(int index);
        int GetState_SnapCount();
    }
}
