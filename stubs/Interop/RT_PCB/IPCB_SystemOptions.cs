// Stand-in for the host's interop interface RT_PCB.IPCB_SystemOptions.
namespace RT_PCB
{
    public interface IPCB_SystemOptions
    {
        uint GetState_LayerColors_V7(Basic.TV7_Layer layer);
        void SetState_LayerColors_V7(Basic.TV7_Layer layer, uint color);
        string GetState_DefaultTTFont();
        IPCB_RoutingOptionsPage GetOptionsForGlossRetrace();
        bool GetState_DoubleClickRunsInspector();
        bool GetState_ComponentLockPrimitives();
        TPolygonRepourMode GetState_PolygonRepour();
        void SetState_PolygonRepour(TPolygonRepourMode value);
        double GetState_RotationStep();
    }
}
