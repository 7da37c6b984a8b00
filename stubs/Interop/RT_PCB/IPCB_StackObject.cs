// Stand-in for the host's interop interface RT_PCB.IPCB_StackObject.
namespace RT_PCB
{
    public interface IPCB_StackObject
    {
        void InvalidateCache();
        int GetState_XLocation();
        int GetState_YLocation();
        void SetState_XLocation(int x);
        void SetState_YLocation(int y);
        TV7_PadCache GetState_Cache();
        void SetState_Cache(TV7_PadCache value);
        IPCB_PadViaTemplateLink GetState_TemplateLink();
        int GetState_HoleSize();
        void SetState_HoleSize(int value);
        int GetState_HolePositiveTolerance();
        void SetState_HolePositiveTolerance(int value);
        int GetState_HoleNegativeTolerance();
        void SetState_HoleNegativeTolerance(int value);
        TPadMode GetState_Mode();
        void SetState_Mode(TPadMode value);
        bool GetState_SolderMaskExpansionFromHoleEdge();
        void SetState_SolderMaskExpansionFromHoleEdge(bool value);
        IPCB_LayerStack GetLayerStack();
    }
}
