// Stand-in for the host's interop interface RT_PCB.IPCB_CustomInteractiveRoutingProcess.
namespace RT_PCB
{
    public interface IPCB_CustomInteractiveRoutingProcess : IPCB_InteractiveProcess
    {
        bool GetState_AllowViaPushing();
        void SetState_AllowViaPushing(bool value);
        bool GetState_AutoNecking();
        void SetState_AutoNecking(bool value);
        bool GetState_AutoRemoveAntennas();
        void SetState_AutoRemoveAntennas(bool value);
        bool GetState_AutoRemoveLoops();
        void SetState_AutoRemoveLoops(bool value);
        bool GetState_AutoTerminateRouting();
        void SetState_AutoTerminateRouting(bool value);
        bool GetState_CornerRounding();
        void SetState_CornerRounding(bool value);
        bool GetState_DisplayClearanceBounds();
        void SetState_DisplayClearanceBounds(bool value);
        bool GetState_FollowMouseTrail();
        void SetState_FollowMouseTrail(bool value);
        TGlossEffort GetState_GlossEffort();
        void SetState_GlossEffort(TGlossEffort value);
        int GetState_HoleSize();
        void SetState_HoleSize(int value);
        TGlossEffort GetState_NeighborGlossEffort();
        void SetState_NeighborGlossEffort(TGlossEffort value);
        Basic.TV7_Layer GetState_NextLayer();
        void SetState_NextLayer(Basic.TV7_Layer value);
        bool GetState_PickupWidthFromExistingRoutes();
        void SetState_PickupWidthFromExistingRoutes(bool value);
        bool GetState_PinSwapping();
        void SetState_PinSwapping(bool value);
        bool GetState_ReduceClearanceDisplayArea();
        void SetState_ReduceClearanceDisplayArea(bool value);
        bool GetState_RestrictTo9045();
        void SetState_RestrictTo9045(bool value);
        TAdvancedRouteMode GetState_RouteMode();
        void SetState_RouteMode(TAdvancedRouteMode value);
        TRoutingCornerStyle GetState_RoutingCornerStyle();
        void SetState_RoutingCornerStyle(TRoutingCornerStyle value);
        int GetState_SubnetJumperLength();
        void SetState_SubnetJumperLength(int value);
        int GetState_ViaDiameter();
        void SetState_ViaDiameter(int value);
        TRoutingWidthMode GetState_ViaSizeMode();
        void SetState_ViaSizeMode(TRoutingWidthMode value);
        IPCB_PadViaTemplate GetState_ViaTemplate();
        void SetState_ViaTemplate(IPCB_PadViaTemplate value);
        int GetState_Width();
        void SetState_Width(int value);
        void EditRoutingViaStyleRule();
        IPCB_RoutingOptionsPage GetRoutingOptions();
        Basic.TV7_Layer GetState_CurrentLayer();
        bool GetState_FollowMode();
        bool GetState_LegacyRouter();
        TCoordPoint GetState_RoutingPoint();
        IPCB_RoutingViaStyleRule GetState_RoutingViaStyleRule();
        IPCB_ViaCombinationManager GetState_ViaCombinationManager();
        TRoutingWidthMode GetTrackWidthMode(bool value);
        void SetState_RoutingWidthMode(TRoutingWidthMode value);
        double GetState_MiterSize();
        void SetState_MiterSize(double value);
    }
}
