// Stand-in for the host SDK's DXP.IEDMS_DXPServerManagerHelper: calls on the server manager.
namespace DXP
{
    public static class IEDMS_DXPServerManagerHelper
    {
        public static Rt_EDMS.IEDMS_UserInfo GetUserInfo(Rt_EDMS.IEDMS_DXPServerManager manager) => manager?.GetUserInfo();

        public static Rt_EDMS.IEDMS_Vault GetEnterpriseVault(Rt_EDMS.IEDMS_DXPServerManager manager) => manager?.GetEnterpriseVault();

        public static Rt_EDMS.IEDMS_DiscoveryService GetDiscoveryService(Rt_EDMS.IEDMS_DXPServerManager manager) => manager?.GetDiscoveryService();

        public static Rt_EDMS.IEDMS_ProjectsService GetProjectsService(Rt_EDMS.IEDMS_DXPServerManager manager) => manager?.GetProjectsService();
    }
}
