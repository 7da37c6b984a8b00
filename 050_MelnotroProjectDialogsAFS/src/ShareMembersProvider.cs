/*
 * Finds users and groups that a project can be shared with, by querying IDS and mapping the
 * replies to ShareMember objects. User searches go either to the workspace server or to the global
 * IDS service, each with its own URL, session and account scope. Group searches load the server's
 * group list once into a shared AsyncLazy cache and filter it locally by name prefix. A connection
 * change clears that cache, so the next group search reloads from the server then connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.Common.Wpf;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.ProjectDialogs.AFS.Clients;

namespace Melnotro.ProjectDialogs.AFS
{
    internal class ShareMembersProvider : IShareMembersProvider
    {
        /// <summary>
        /// Upper limit of users requested per search query.
        /// </summary>
        private const int MaxSuggestionUserCount = 50;
        /// <summary>
        /// Upper limit of groups loaded into the cache; groups beyond it are never matched.
        /// </summary>
        private const int MaxGroupQuery = 500;

        private readonly IActiveConnectionProvider connectionProvider;
        private readonly ISessionProvider sessionProvider;
        /// <summary>
        /// Null until the first group search and after every connection change or failed load.
        /// </summary>
        private AsyncLazy<ShareMember[]> currentServerGroups;

        public ShareMembersProvider(
            IActiveConnectionProvider connectionProvider, ISessionProvider sessionProvider)
        {
            this.connectionProvider = connectionProvider;
            this.sessionProvider = sessionProvider;

            // Each connect or disconnect drops the cached groups, so no search keeps using groups
            // from a previous server.
            connectionProvider.OnDxpServerConnectChanged += OnDxpServerConnectChanged;
        }

        /// <summary>
        /// For a global search GlobalId stays null and UseGlobalIds is set; for a workspace search
        /// the user's global GUID is kept next to the tenant user ID.
        /// </summary>
        private static ShareMember CreateUserMember(bool isGlobal, IDSUser idsUser, bool isTenantMember)
        {
            return new ShareMember(idsUser.UserId, ShareProjectMemberType.User, isTenantMember)
            {
                UserName = idsUser.UserName,
                Email = idsUser.Email,
                FirstName = idsUser.FirstName,
                LastName = idsUser.LastName,
                OrganizationName = idsUser.Organisation,
                GlobalId = isGlobal ? null : idsUser.GlobalUserGuid,
                UseGlobalIds = isGlobal,
                ProfilePictureName = idsUser.ProfilePictureName,
                DefaultIconBrush = idsUser.DefaultAvatarBrush,
            };
        }

        private void OnDxpServerConnectChanged(object sender, EventArgs e)
        {
            currentServerGroups = null;
        }

        public async Task<ShareMember[]> SearchUsersAsync(string text)
        {
            string url = connectionProvider.GetIdsServiceUrl();
            string session = sessionProvider.GetSession();
            string organizationGuid = connectionProvider.ServerOrganizationGuid;

            // Workspace search: results count as tenant members and keep their global GUID.
            return await DoUserSearch(text, url, session, organizationGuid, false, true);
        }

        public async Task<ShareMember[]> SearchGlobalIdsUsersAsync(string text)
        {
            string url = connectionProvider.GetGlobalIdsServiceUrl();
            string session = connectionProvider.GlobalSessionId;
            string organizationGuid = connectionProvider.AccountGuid;

            // Global search is scoped to the account GUID, and its results are not tenant members.
            return await DoUserSearch(text, url, session, organizationGuid, true, false);
        }

        public async Task<ShareMember[]> SearchGroupsAsync(string text, bool activeOnly)
        {
            // The first call's text and activeOnly are baked into the cache; later calls reuse the
            // same list until the connection changes, whatever flag they pass.
            if (currentServerGroups == null)
            {
                currentServerGroups = new AsyncLazy<ShareMember[]>(() => DoGroupSearchViaCache(text, activeOnly));
            }

            // A local copy lets the catch clear the cache only if it still holds this lazy, not a
            // newer one made after a connection change.
            var groupsLazy = currentServerGroups;
            ShareMember[] groups;
            try
            {
                groups = await groupsLazy.Value;
            }
            catch
            {
                if (currentServerGroups == groupsLazy)
                {
                    currentServerGroups = null;
                }

                throw;
            }

            // Prefix match ignoring case: text "dev" matches "Developers" and "DEV-ops" but not
            // "Web dev"; an empty text matches every group that has a name.
            var matchingGroups = groups
                .Where(g => !String.IsNullOrEmpty(g.Name) && g.Name.StartsWith(text, StringComparison.OrdinalIgnoreCase));

            return matchingGroups.ToArray();
        }

        public async Task<ShareMember[]> GetUsersByNamesAsync(string[] userNames)
        {
            if (userNames == null)
            {
                return null;
            }

            string idsUrl = connectionProvider.GetIdsServiceUrl();
            string sessionId = sessionProvider.GetSession();

            List<Task<ShareMember>> userGetTaskList = new List<Task<ShareMember>>();
            foreach (string userName in userNames)
            {
                // Lookups run in parallel on the thread pool, all sharing the URL and session read
                // once above.
                Task<ShareMember> activeLicenseTask = Task.Run(() => GoGetUserByUserName(userName, idsUrl, sessionId));
                userGetTaskList.Add(activeLicenseTask);
            }

            // If any lookup throws, WhenAll rethrows here; failed lookups are dropped by the filter below.
            try
            {
                await Task.WhenAll(userGetTaskList);
            }
            catch
            {
            }

            // Keeps lookups that completed with a user, in input order: for names a, missing and b
            // only the members for a and b are returned.
            return userGetTaskList.Where(t => t.Status == TaskStatus.RanToCompletion && t.Result != null).Select(t => t.Result).ToArray();
        }

        private async Task<ShareMember[]> DoGroupSearchViaCache(string query, bool activeOnly)
        {
            string url = connectionProvider.GetIdsServiceUrl();
            string session = sessionProvider.GetSession();

            return await DoGroupSearch(query, url, session, activeOnly);
        }

        private async Task<ShareMember[]> DoGroupSearch(
            string query,
            string idsUrl,
            string sessionId,
            bool activeOnly)
        {
            List<ShareMember> result = new List<ShareMember>();
            IDSClientSM idsClient = new IDSClientSM(idsUrl) { SessionID = sessionId };
            IDSGroupFilter groupFilter = new IDSGroupFilter(activeOnly);

            // Requests at most MaxGroupQuery groups with the activeOnly filter; the query text is
            // not sent.
            var groups = (await idsClient.QueryGroupDetailsAsync(groupFilter, MaxGroupQuery)).Groups;
            foreach (IDSParameterList groupsParameters in groups)
            {
                // Each group is a list of name/value parameters; a missing GroupId or Name
                // parameter leaves that value null.
                string id = groupsParameters.FirstOrDefault(g => string.Equals(g.Name, "GroupId"))?.Value;
                string name = groupsParameters.FirstOrDefault(g => string.Equals(g.Name, "Name"))?.Value;
                ShareMember groupMember = new ShareMember(id, ShareProjectMemberType.RoleGroup, true)
                {
                    Name = name,
                };

                result.Add(groupMember);
            }

            return result.ToArray();
        }

        private async Task<ShareMember[]> DoUserSearch(
            string query,
            string idsUrl,
            string sessionId,
            string orgaziationGuid,
            bool isGlobal,
            bool isTenantMember)
        {
            List<ShareMember> result = new List<ShareMember>();
            IDSClientSM client = new IDSClientSM(idsUrl) { SessionID = sessionId };

            // More targeted filtering can be done here as UserName, FullName and EMail are a field in the filter class
            IDSUserFilter filter = new IDSUserFilter()
            {
                AccountId = orgaziationGuid,
                EMail = query,
                FullName = query,
                UserName = query,
                Exact = false,
                ActivationStatus = "Active"
            };

            // The query text goes into the e-mail, full name and user name fields with Exact off,
            // limited to active users of the given account and at most MaxSuggestionUserCount
            // records.
            var response = await client.QueryUsersDetailsAsync(filter, MaxSuggestionUserCount);
            var records = response.Records;

            foreach (IDSUser record in records)
            {
                ShareMember member = CreateUserMember(isGlobal, record, isTenantMember);
                result.Add(member);
            }

            return result.ToArray();
        }

        private async Task<ShareMember> GoGetUserByUserName(string userName, string idsUrl, string sessionId)
        {
            IDSClientSM client = new IDSClientSM(idsUrl);
            client.SessionID = sessionId;

            var userByNameValue = await client.GetUserByNameAsync(userName);
            // A null reply means no such user; GetUsersByNamesAsync then drops it.
            if (userByNameValue == null)
            {
                return null;
            }

            // The reply is wrapped in an IDSUser and mapped as a workspace tenant member.
            return CreateUserMember(false, new IDSUser(userByNameValue), true);
        }
    }
}
