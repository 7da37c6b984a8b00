// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.UserType.
namespace Melnotro.Sdk.DxpAppServer
{
    public enum UserType
    {
        User,
        Organisation
    }
}
