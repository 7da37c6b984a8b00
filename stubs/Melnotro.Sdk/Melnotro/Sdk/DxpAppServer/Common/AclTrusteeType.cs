// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Common.AclTrusteeType: who an access entry or mention names.

namespace Melnotro.Sdk.DxpAppServer.Common
{
    public enum AclTrusteeType
    {
        User,
        Group,
        ACL,
        ACL_TRUSTEE_TYPE_USER,
        ACL_TRUSTEE_TYPE_GROUP
    }
}
