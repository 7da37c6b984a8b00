// Stand-in for the host's interop interface RT_PCB.IPCB_RoutingOptionsPage.
namespace RT_PCB
{
    public interface IPCB_RoutingOptionsPage
    {
        bool GetState_AvoidPolygons();
        void SetState_AvoidPolygons(bool value);
        bool GetState_AvoidRooms();
        void SetState_AvoidRooms(bool value);
        int GetState_DiffPairGapToUse();
        void SetState_DiffPairGapToUse(int value);
        int GetState_WidthToUse();
        void SetState_WidthToUse(int value);
        TGlossEffort GetState_GlossEffort();
        void SetState_GlossEffort(TGlossEffort value);
        THuggingStyle GetState_HuggingStyle();
        void SetState_HuggingStyle(THuggingStyle value);
        double GetState_MinimumArcSize();
        void SetState_MinimumArcSize(double value);
        int GetState_PadEntryStability();
        void SetState_PadEntryStability(int value);
        double GetState_MiterSize();
        void SetState_MiterSize(double value);
        bool GetState_ConflictModeEnabled(TAdvancedRouteMode mode);
    }
}
