// Stand-in for the host's interop interface PCBInterfaces.IPCB_Polygon2.
namespace PCBInterfaces
{
    public interface IPCB_Polygon2 : RT_PCB.IPCB_Polygon
    {
        void SetState_Name(string value);
        bool GetState_AutoGenerateName();
        void SetState_AutoGenerateName(bool value);
        bool GetState_CopperPourInvalid();
        RT_PCB.TPolyHatchStyle GetState_PolyHatchStyle();
        void SetState_PolyHatchStyle(RT_PCB.TPolyHatchStyle value);
        bool GetState_UseOctagons();
        void SetState_UseOctagons(bool value);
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
        bool GetState_NeckWidthFromRule();
        void SetState_NeckWidthFromRule(bool value);
        int GetState_TrackSize();
        void SetState_TrackSize(int value);
        int GetState_BorderWidth();
        void SetState_BorderWidth(int value);
        int GetState_Grid();
        void SetState_Grid(int value);
        int GetState_MinTrack();
        void SetState_MinTrack(int value);
        bool GetState_RemoveDead();
        void SetState_RemoveDead(bool value);
        bool GetState_PrimitiveLock();
        void SetState_PrimitiveLock(bool value);
        void MoveToXY(int x, int y);
        bool GetState_IgnoreViolations();
        void SetState_IgnoreViolations(bool value);
        RT_PCB.TPolygonPourOver GetState_PourOver();
        void SetState_PourOver(RT_PCB.TPolygonPourOver value);
        bool GetState_OptimalVoidRotation();
        void SetState_OptimalVoidRotation(bool value);
        bool GetState_ObeyPolygonCutout();
        void SetState_ObeyPolygonCutout(bool value);
        void ResetPolygonState();
        void UpdateAutoName();
    }
}
