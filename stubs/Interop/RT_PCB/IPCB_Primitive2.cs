// Stand-in for the host's interop interface RT_PCB.IPCB_Primitive2.
namespace RT_PCB
{
    public interface IPCB_Primitive2 : IPCB_Primitive
    {
        IPCB_SharedUnion GetState_SharedUnion();
        void Import_FromUser_PreProcess();
        void Import_FromUser_PostProcess();
        bool GetState_PasteMaskEnabled();
        int GetState_PasteMaskExpansion();
        void SetState_PasteMaskExpansion(int value);
        TMaskExpansionMode GetState_PasteMaskExpansionMode();
        void SetState_PasteMaskExpansionMode(TMaskExpansionMode value);
        double GetState_PasteMaskPercent();
        void SetState_PasteMaskPercent(double value);
        bool GetState_PasteMaskUsePercent();
        void SetState_PasteMaskUsePercent(bool value);
        int GetState_SolderMaskExpansion();
        void SetState_SolderMaskExpansion(int value);
        TMaskExpansionMode GetState_SolderMaskExpansionMode();
        void SetState_SolderMaskExpansionMode(TMaskExpansionMode value);
        void SwapMaskLayersIfNeeded();
        void SetState_PasteMaskEnabled(bool value);
    }
}
