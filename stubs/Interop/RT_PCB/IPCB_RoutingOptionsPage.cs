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
        bool GetState_AutoRemoveViaLoops();
        void SetState_AutoRemoveViaLoops(bool value);
        bool GetState_PreferredClearanceAdjustVias();
        void SetState_PreferredClearanceAdjustVias(bool value);
        bool GetState_PreferredClearanceApply();
        void SetState_PreferredClearanceApply(bool value);
        double GetState_PreferredClearanceRatio();
        void SetState_PreferredClearanceRatio(double value);
        bool GetState_AllowViaPushing();
        RT_PCB.TAdvancedRouteMode GetState_ConflictMode();
        bool GetState_DifferentialPairMode();
        bool GetState_DifferentialPairModeForVias();
        bool GetState_DisableTraceCenteringWhenDragging();
        bool GetState_DragMergeParallel();
        bool GetState_DragWithMiters();
        RT_PCB.TGlossEffort GetState_NeighborGlossEffort();
        RT_PCB.TVertexAction GetState_VertexAction();
        void SetState_AllowViaPushing(bool value);
        void SetState_ConflictMode(RT_PCB.TAdvancedRouteMode value);
        void SetState_DifferentialPairMode(bool value);
        void SetState_DifferentialPairModeForVias(bool value);
        void SetState_DisableTraceCenteringWhenDragging(bool value);
        void SetState_DragMergeParallel(bool value);
        void SetState_DragWithMiters(bool value);
        void SetState_NeighborGlossEffort(RT_PCB.TGlossEffort value);
        void SetState_VertexAction(RT_PCB.TVertexAction value);
    }
}
