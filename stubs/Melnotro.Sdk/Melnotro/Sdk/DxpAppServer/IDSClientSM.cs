// Stand-in for the host SDK's identity service client Melnotro.Sdk.DxpAppServer.IDSClientSM: sign-in services are not rebuilt, so every query finds nothing.
using System.Threading.Tasks;


namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSClientSM
    {
        public IDSClientSM(string url)
        {
            Url = url;
        }

        public string Url { get; }

        public string SessionID { get; set; }

        public Task<IDSServiceProxy.IDSServiceProxy.QueryUsersDetailsResponse> QueryUsersAsync(string[] userIds, string query, string apps, string userStatuses, string accountId, bool sortByDateOnly, int maxRows, string sortBy)
            => Task.FromResult(new IDSServiceProxy.IDSServiceProxy.QueryUsersDetailsResponse());

        public Task<IDSServiceProxy.QueryGroupsResponse> QueryGroupsAsync(string[] groupIds, string query, int maxRows, string sortBy, bool activeOnly)
            => Task.FromResult(new IDSServiceProxy.QueryGroupsResponse());

        public Task<IDSServiceProxy.IDS_User> GetUserByNameAsync(string userName) => Task.FromResult<IDSServiceProxy.IDS_User>(null);

        public Task<IDSQueryUsers> QueryUsersDetailsAsync(IDSUserFilter filter, int maxRows) => Task.FromResult(new IDSQueryUsers());

        public Task<IDSQueryGroups> QueryGroupDetailsAsync(IDSGroupFilter filter, int maxRows) => Task.FromResult(new IDSQueryGroups());
    }
}
