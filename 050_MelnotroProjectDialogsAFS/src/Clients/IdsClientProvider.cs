/*
 * Creates IDS clients from a service URL and session ID that subclasses supply, and uses them to
 * look up users and groups by their GUIDs. Each query calls GetClient, so every call builds a
 * fresh client with the current URL and session. The subclass chooses whether the workspace server
 * or the global IDS service is queried.
 */
using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer;
using System.Linq;
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.AFS.Clients
{
    abstract class IdsClientProvider : BaseClientProvider<IDSClientSM>
    {
        protected abstract string GetIdsServiceUrl();

        protected abstract string GetSession();

        protected IdsClientProvider(ISessionProvider sessionProvider, IActiveConnectionProvider activeConnectionProvider)
            : base(sessionProvider, activeConnectionProvider)
        {
        }

        /// <summary>
        /// Returns null while there is no active connection, so callers must check the result
        /// before use.
        /// </summary>
        public override IDSClientSM GetClient()
        {
            if (!ActiveConnectionProvider.IsConnected)
            {
                return null;
            }

            return new IDSClientSM(GetIdsServiceUrl())
            {
                SessionID = GetSession()
            };
        }

        public async Task<Sdk.DxpAppServer.IDSServiceProxy.IDS_User[]> QueryUserByGuids(string[] userIDs)
        {
            var usersQueryResponse = await GetClient().QueryUsersAsync(userIDs, string.Empty, string.Empty, string.Empty, string.Empty, false, int.MaxValue, string.Empty);

            // The null-conditional yields null only when the response itself is null; otherwise
            // the records are copied into a new array.
            return usersQueryResponse?.QueryResult.Records.ToArray();
        }

        public async Task<IDSAssets> QueryGroupByGuids(string[] groupIDs)
        {
            // Fetches the groups for the given GUIDs and returns only the Groups part of the
            // response.
            var groupQueryResponse = await GetClient().QueryGroupsAsync(groupIDs, string.Empty, int.MaxValue, string.Empty, false);

            return groupQueryResponse.Groups;
        }
    }
}
