// Stand-in for the host's interop interface RT_PCB.IPCB_Pad4: a pad with per-side paste masks and mask-layer structure.
namespace RT_PCB
{
    public interface IPCB_Pad4 : IPCB_Pad3
    {
        bool GetState_IsTopPasteEnabled();
        void SetState_IsTopPasteEnabled(bool value);
        bool GetState_IsBottomPasteEnabled();
        void SetState_IsBottomPasteEnabled(bool value);
        void UpdatePadStructureOnLayer(Basic.TV7_Layer layer);
        Basic.TV7_Layer GetState_TopLayer();
        Basic.TV7_Layer GetState_BottomLayer();
    }
}
