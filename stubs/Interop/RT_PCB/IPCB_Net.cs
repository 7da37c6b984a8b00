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
    }
}
