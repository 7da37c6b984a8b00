// Stand-in for the host's interop interface RT_PCB.IPCB_MatchedNetLengthsConstraint.
namespace RT_PCB
{
    public interface IPCB_MatchedNetLengthsConstraint
    {
    }
}
