// Stand-in for the host's interop interface RT_PCB.IPCB_MatchedNetLengthsConstraint.
namespace RT_PCB
{
    public interface IPCB_MatchedNetLengthsConstraint : IPCB_Rule
    {
        int GetState_Tolerance();
        string GetState_UniqueId();
        bool GetState_UseDelayUnits();
        string GetState_TargetSourceName();
    }
}
