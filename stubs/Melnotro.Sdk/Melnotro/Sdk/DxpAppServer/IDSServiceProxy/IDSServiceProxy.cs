// Stand-in for the host SDK's identity service proxy Melnotro.Sdk.DxpAppServer.IDSServiceProxy.IDSServiceProxy: only its answer types are used.
namespace Melnotro.Sdk.DxpAppServer.IDSServiceProxy
{
    public class IDSServiceProxy
    {
        public class QueryUsersDetailsResponse
        {
            public IDS_UsersResult QueryResult { get; set; } = new IDS_UsersResult();
        }
    }
}
