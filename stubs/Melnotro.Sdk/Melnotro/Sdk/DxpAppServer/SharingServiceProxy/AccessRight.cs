// Stand-in for the host SDK's enum Melnotro.Sdk.DxpAppServer.SharingServiceProxy.AccessRight: what the people a subject is shared with may do.
namespace Melnotro.Sdk.DxpAppServer.SharingServiceProxy
{
    public enum AccessRight
    {
        Read,
        Owner
    }
}
