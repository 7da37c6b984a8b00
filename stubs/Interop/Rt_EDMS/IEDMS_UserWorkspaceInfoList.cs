// Stand-in for the host's interop interface Rt_EDMS.IEDMS_UserWorkspaceInfoList: the workspaces of the signed-in user.
namespace Rt_EDMS
{
    public interface IEDMS_UserWorkspaceInfoList : IEDMS_ObjectList
    {
        System.Collections.Generic.IEnumerable<IEDMS_UserWorkspaceInfo> GetEnumerable();
    }
}
