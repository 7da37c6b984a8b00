// Stand-in for the host's interop interface RT_PCB.IPCB_MatchedLengthRange.
namespace RT_PCB
{
    /// <summary>
    /// Exposes clipped target bounds and driver rule.
    /// </summary>
    public interface IPCB_MatchedLengthRange
    {
        string DriverRule_Name();
        int GetState_ClippedTargetRangeStart();
        int GetState_ClippedTargetRangeStop();
        IPCB_MatchedNetLengthsConstraint GetState_DriverRule();
        bool GetState_UseTargetSource();
    }
}
