// Stand-in for the host's interop interface RT_PCB.IPCB_Net.
namespace RT_PCB
{
    public interface IPCB_Net : IPCB_Group
    {
        string GetState_Name();
        int GetState_PinCount();
        int GetState_ViaCount();
        int GetState_RoutedLength();
        bool GetState_InDifferentialPair();
        void SetState_Name(string name);
        uint GetState_Color();
        void SetState_Color(uint color);
        bool GetState_JumpersVisible();
        void SetState_JumpersVisible(bool value);
        bool GetState_LoopRemoval();
        void SetState_LoopRemoval(bool value);
        bool GetState_ConnectsVisible();
        void SetState_ConnectsVisible(bool value);
    }
}
