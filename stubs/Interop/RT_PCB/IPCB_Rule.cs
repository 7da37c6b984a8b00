// Stand-in for the host's interop interface RT_PCB.IPCB_Rule.
namespace RT_PCB
{
    public interface IPCB_Rule : IPCB_Primitive
    {
        string GetState_Scope1Expression();
        string GetState_Scope2Expression();
        string GetState_Name();
        bool IsValid();
        bool GetState_DRCEnabled();
        void SetState_DRCEnabled(bool enabled);
    }
}
