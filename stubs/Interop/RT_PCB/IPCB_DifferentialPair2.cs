// Stand-in for the host's interop interface RT_PCB.IPCB_DifferentialPair2.
namespace RT_PCB
{
    public interface IPCB_DifferentialPair2 : IPCB_DifferentialPair
    {
        int GetState_PairAverageLength();
    }
}
