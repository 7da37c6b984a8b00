// Stand-in for the host's interop interface Rt_EDMS.IEDMS_InUseDocumentState.
namespace Rt_EDMS
{
    public interface IEDMS_InUseDocumentState
    {
        string GetDocumentFullPath();
        bool GetIsEditingConflict();
        IEDMS_InUseUserStateList GetUserStates();
    }
}
