// Stand-in for the host SDK's enum Melnotro.Sdk.DxpAppServer.ProjectsProxy.AclTrusteeType: who a default access entry names.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public enum AclTrusteeType
    {
        User,
        Group,
        TeamSpace,
        Everyone
    }
}
