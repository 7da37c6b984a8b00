// Stand-in for the host's interop interface RT_PCB.IPCB_ViaStitchFloodOptions2.
namespace RT_PCB
{
    public interface IPCB_ViaStitchFloodOptions2 : IPCB_ViaStitchingOptions2
    {
        IPCB_Net GetState_Net();
        void SetState_Net(IPCB_Net value);
        int GetState_OffsetX();
        void SetState_OffsetX(int value);
        int GetState_OffsetY();
        void SetState_OffsetY(int value);
        bool GetState_Stagger();
        void SetState_Stagger(bool value);
        int GetState_Step();
        void SetState_Step(int value);
        int GetState_ViaPadClearance();
        void SetState_ViaPadClearance(int value);
        int GetState_Pullback();
        void SetState_Pullback(int value);
    }
}
