// Stand-in for the host SDK's identity service result Melnotro.Sdk.DxpAppServer.IDSServiceProxy.IDS_UsersResult.
namespace Melnotro.Sdk.DxpAppServer.IDSServiceProxy
{
    public class IDS_UsersResult
    {
        public IDS_User[] Records { get; set; } = new IDS_User[0];
    }
}
