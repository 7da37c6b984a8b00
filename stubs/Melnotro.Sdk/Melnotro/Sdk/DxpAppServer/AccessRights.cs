// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.AccessRights.
namespace Melnotro.Sdk.DxpAppServer
{
    public enum AccessRights
    {
        View,
        Edit,
        Owner
    }
}
