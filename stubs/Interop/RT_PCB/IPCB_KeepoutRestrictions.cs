// Stand-in for the host's interop interface RT_PCB.IPCB_KeepoutRestrictions.
namespace RT_PCB
{
    public interface IPCB_KeepoutRestrictions
    {
        bool GetState_IsKeepoutForTrack();
        void SetState_IsKeepoutForTrack(bool value);
        bool GetState_IsKeepoutForVia();
        void SetState_IsKeepoutForVia(bool value);
        bool GetState_IsKeepoutForCopper();
        void SetState_IsKeepoutForCopper(bool value);
        bool GetState_IsKeepoutForSMDPad();
        void SetState_IsKeepoutForSMDPad(bool value);
        bool GetState_IsKeepoutForTHPad();
        void SetState_IsKeepoutForTHPad(bool value);
    }
}
