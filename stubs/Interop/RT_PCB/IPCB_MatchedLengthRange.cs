// Stand-in for the host's interop interface RT_PCB.IPCB_MatchedLengthRange.
namespace RT_PCB
{
    public interface IPCB_MatchedLengthRange
    {
    }
}
