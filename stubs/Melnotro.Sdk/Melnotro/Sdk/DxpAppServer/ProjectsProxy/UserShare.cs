// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.UserShare: a share to grant a user outside the tenant.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class UserShare
    {
        public string UserName { get; set; }
        public string UserGuid { get; set; }
        public int AccessRights { get; set; }
        public int TrusteeType { get; set; }
    }
}
