// Stand-in for the host's interop interface RT_PCB.IPCB_Text3.
namespace RT_PCB
{
    public interface IPCB_Text3 : IPCB_Text
    {
        int GetState_SnapPointX();
        int GetState_SnapPointY();
        void SetState_SnapPointX(int value);
        void SetState_SnapPointY(int value);
        bool GetState_AdvanceSnapping();
        void SetState_AdvanceSnapping(bool value);
        void RepositionAfterPush();
        void PushJustificationCenter(bool pushState);
    }
}
