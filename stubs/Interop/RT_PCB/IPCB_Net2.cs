// Stand-in for the host's interop interface RT_PCB.IPCB_Net2.
namespace RT_PCB
{
    public interface IPCB_Net2 : IPCB_Net
    {
        double GetState_DelayTotal();
        long GetState_ManhattanLength();
        bool GetState_ConnectsVisible();
        IPCB_DifferentialPair GetPCBDifferentialPair();
        bool GetState_IsDisabledLength();
        long GetState_SignalLength();
        long GetState_RoutedLength64();
    }
}
