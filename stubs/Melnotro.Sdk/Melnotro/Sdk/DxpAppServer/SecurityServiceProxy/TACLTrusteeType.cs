// Stand-in for the host SDK's enum Melnotro.Sdk.DxpAppServer.SecurityServiceProxy.TACLTrusteeType: who an access entry names.
namespace Melnotro.Sdk.DxpAppServer.SecurityServiceProxy
{
    public enum TACLTrusteeType
    {
        User,
        Group,
        TeamSpace,
        Everyone
    }
}
