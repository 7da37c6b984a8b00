// Stand-in for the host's interop interface RT_PCB.IPCB_ViaCombinationManager.
namespace RT_PCB
{
    public interface IPCB_ViaCombinationManager
    {
        void NextStack();
        void PrevStack();
        int GetState_ViaStackCount();
        IPCB_RoutingViaStackInfo GetState_CurrentStack();
    }
}
