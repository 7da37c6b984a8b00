// Stand-in for the host's interop interface Rt_EDMS.IEDMS_DXPServerManager.
namespace Rt_EDMS
{
    public interface IEDMS_DXPServerManager
    {
        string GetSessionID();
        IEDMS_Vault GetEnterpriseVault();
        IEDMS_DiscoveryService GetDiscoveryService();
        bool IsConnectedToWorkspace();
        IEDMS_UserInfo GetUserInfo();
        bool IsConnected();
        bool Login(string workspaceId);
        void LoginWithWorkspace(string workspaceId);
        void LoginWithUI(string workspaceId);
        IEDMS_ServersSettings GetServersSettings();
        IEDMS_SettingsService GetSettingsService();
        IEDMS_ProjectsService GetProjectsService();
            Interfaces.INotificationService GetNotificationService();
        void RegisterTextMessageHandler(IEDMS_TextMessageHandler handler);
        void UnRegisterTextMessageHandler(IEDMS_TextMessageHandler handler);
        object GetCommentsService();
    }
}
