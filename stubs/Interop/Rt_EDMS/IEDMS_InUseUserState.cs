// Stand-in for the host's interop interface Rt_EDMS.IEDMS_InUseUserState: one other user of a document.
namespace Rt_EDMS
{
    public interface IEDMS_InUseUserState
    {
        string GetEmail();
        string GetFullName();
        int GetAction();
    }
}
