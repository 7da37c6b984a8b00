// Stand-in for the host's interop interface Rt_EDMS.IEDMS_AFSManager.
namespace Rt_EDMS
{
    public interface IEDMS_AFSManager
    {
        bool IsWorkspace(IEDMS_Vault argVault);
        IEDMS_UserWorkspaceInfoList GetWorkspaces();
        IEDMS_ObjectList GetOnPremServers();
        void AddNewWorkspace();
        bool IsWorkspaceAccountLicenseAvailable();
        bool GetIsWorkspacesLoaded();
        bool LoginWorkspace_Async(string workspaceId);
    }
}
