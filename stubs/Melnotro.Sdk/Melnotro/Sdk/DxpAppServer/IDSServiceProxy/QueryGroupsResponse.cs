// Stand-in for the host SDK's identity service answer Melnotro.Sdk.DxpAppServer.IDSServiceProxy.QueryGroupsResponse.
namespace Melnotro.Sdk.DxpAppServer.IDSServiceProxy
{
    public class QueryGroupsResponse
    {
        public IDSAssets Groups { get; set; } = new IDSAssets();
    }
}
