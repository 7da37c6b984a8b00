// Stand-in for the host's interop interface RT_PCB.IPCB_PinPairsManager.
namespace RT_PCB
{
    public interface IPCB_PinPairsManager
    {
        int GetState_PinPairsCount();
        IPCB_PinPair GetState_PinPairs(int index);
        IPCB_PinPair GetPinPairOf(IPCB_Primitive primitive);
    }
}
