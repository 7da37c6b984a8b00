// Stand-in for the host's interop interface Rt_EDMS.IEDMS_AFSManager.
namespace Rt_EDMS
{
    public interface IEDMS_AFSManager
    {
        bool IsWorkspace(IEDMS_Vault argVault);
        RT_InterfaceListAdapter.IInterfaceListAdapter GetWorkspaces();
        RT_InterfaceListAdapter.IInterfaceListAdapter GetOnPremServers();
        void AddNewWorkspace();
        bool IsWorkspaceAccountLicenseAvailable();
        bool GetIsWorkspacesLoaded();
    }
}
