// Stand-in for the host's interop interface Rt_EDMS.IEDMS_UserWorkspaceInfo.
namespace Rt_EDMS
{
    public interface IEDMS_UserWorkspaceInfo
    {
        string GetName();
        string GetSpaceSubscriptionGuid();
        string GetHostingUrl();
    }
}
