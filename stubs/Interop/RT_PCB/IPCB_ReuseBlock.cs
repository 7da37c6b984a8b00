// Stand-in for the host's interop interface RT_PCB.IPCB_ReuseBlock.
namespace RT_PCB
{
    public interface IPCB_ReuseBlock : IPCB_SmartUnionObject, IPCB_Primitive
    {
        double GetState_Rotation();
        void SetState_Rotation(double rotation);
        int GetState_XLocation();
        int GetState_YLocation();
        void SetState_XLocation(int x);
        void SetState_YLocation(int y);
        string GetDescription();
        void SetDescription(string description);
        string GetBlockName();
        string GetPCBLayout();
        string GetDesignItemID();
        void SetDesignItemID(string designItemId);
        string GetSourceUniqueID();
        string GetDesignator();
        void SetDesignator(string designator);
        IPCB_ReuseBlockVaultLink GetPCBVault();
        IPCB_ReuseBlockVaultLink GetBlockVault();
        void Dissolve();
        bool GetDissolved();
        void UpdateToLatest();
    }
}
