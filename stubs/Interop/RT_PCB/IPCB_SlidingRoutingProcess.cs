// Stand-in for the host's interop interface RT_PCB.IPCB_SlidingRoutingProcess.
namespace RT_PCB
{
    public interface IPCB_SlidingRoutingProcess : IPCB_InteractiveProcess
    {
        new Basic.TV7_Layer GetState_Layer();
        bool GetState_AllowViaPusing();
        bool GetState_DisplayClearanceBoundaries();
        TGlossEffort GetState_GlossEffort();
        THuggingStyle GetState_HuggingStyle();
        bool GetState_IsSingleNet();
        IPCB_MatchedNetLengthsConstraint GetState_MatchedNetLengthsRule();
        double GetState_MinimumArcSize();
        double GetState_MiterSize();
        TGlossEffort GetState_NeighborGlossEffort();
        double GetState_NetDelay();
        long GetState_NetLength();
        int GetState_PadEntryStability();
        bool GetState_ReduceClearanceDisplayArea();
        IPCB_RoutingViaStyleRule GetState_RoutingViaStyleRule();
        bool GetState_ShowLengthGauge();
        TAdvancedRouteMode GetState_Sliding();
        TVertexAction GetState_VertexAction();
        IPCB_MaxMinWidthConstraint GetState_WidthRule();
        void SetState_AllowViaPusing(bool value);
        void SetState_DisplayClearanceBoundaries(bool value);
        void SetState_GlossEffort(TGlossEffort value);
        void SetState_HuggingStyle(THuggingStyle value);
        void SetState_MinimumArcSize(double value);
        void SetState_MiterSize(double value);
        void SetState_NeighborGlossEffort(TGlossEffort value);
        void SetState_PadEntryStability(int value);
        void SetState_ReduceClearanceDisplayArea(bool value);
        void SetState_ShowLengthGauge(bool value);
        void SetState_Sliding(TAdvancedRouteMode value);
        void SetState_VertexAction(TVertexAction value);
        void EditMatchedNetLengthsRule();
        void EditMaxMinWidthRule();
        void EditRoutingViaStyleRule();
        IPCB_RoutingOptionsPage GetRoutingOptions();
    }
}
