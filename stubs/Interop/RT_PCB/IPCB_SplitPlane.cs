// Stand-in for the host's interop interface RT_PCB.IPCB_SplitPlane.
namespace RT_PCB
{
    public interface IPCB_SplitPlane : IPCB_Polygon
    {
        bool GetState_RemoveIslandsByArea();
        void SetState_RemoveIslandsByArea(bool value);
        double GetState_IslandAreaThreshold();
        void SetState_IslandAreaThreshold(double value);
        int GetState_ArcApproximation();
        void SetState_ArcApproximation(int value);
        bool GetState_RemoveNarrowNecks();
        void SetState_RemoveNarrowNecks(bool value);
        int GetState_NeckWidthThreshold();
        void SetState_NeckWidthThreshold(int value);
        bool GetState_RemoveDead();
        void SetState_RemoveDead(bool value);
        bool GetState_OptimalVoidRotation();
        void SetState_OptimalVoidRotation(bool value);
        void Pour();
    }
}
