// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.DefaultAcl: an access entry that new projects get.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class DefaultAcl
    {
        public AccessRights AccessRights { get; set; }
        public string TrusteeGuid { get; set; }
        public AclTrusteeType TrusteeType { get; set; }
    }
}
