/*
 * Resolves user and group identities against IDS services for comment mentions and permission
 * checks, caching the results in memory. A lookup by ID checks the user cache first. It then
 * queries the project's tenant IDS, and then the global IDS when a global session exists: for
 * users whose tenant record carries a global GUID, and for IDs the tenant did not return. IDs that
 * no service returns are remembered as unknown and skipped from then on. All IDS queries made by
 * the lookup and search methods run under one static semaphore, so only one runs at a time.
 * Permission checks and external-user lookups go through the projects service instead.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Helpers;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Common;
using Melnotro.Sdk.DxpAppServer.IDSServiceProxy;
using Melnotro.Sdk.DxpAppServer.Projects;
using Melnotro.Sdk.DxpAppServer.ProjectsProxy;
using AclTrusteeType = Melnotro.Sdk.DxpAppServer.Common.AclTrusteeType;

namespace Melnotro.Comments.ServerModule.Services
{
    /// <summary>
    /// Service aggregates all IDS data, e.g. query users/groups, manages abailable users/groups, etc.
    /// </summary>
    public class UserManagerService : IUserManagerService
    {
        /// <summary>
        /// Resolved users keyed by UserIDKey, filled by AddToCache. Lookups go through
        /// GetCachedUsers, which matches using UserIDKey.Equals. Nothing in this class evicts or
        /// expires entries.
        /// </summary>
        private readonly ConcurrentDictionary<UserIDKey, UserProfileInfo> usersCache;
        /// <summary>
        /// Group lists keyed by managed project GUID plus the activeOnly flag, for example
        /// "abc|True". Entries are never removed, so group changes after the first query are not
        /// seen by this instance.
        /// </summary>
        private readonly ConcurrentDictionary<string, IEnumerable<GroupMentionInfo>> groupCache;
        /// <summary>
        /// Static, so it is shared by every instance, not just this one. It is not reentrant: code
        /// that already holds it, such as DoUserSearch, must not call a method that waits on it
        /// again, or the call deadlocks.
        /// </summary>
        private static readonly SemaphoreSlim querySemaphor = new SemaphoreSlim(1, 1);

        private readonly IUserConnectionsProvider connectionsProvider;
        private readonly IProjectSettings projectSettings;
        /// <summary>
        /// IDs that neither the tenant nor the global IDS returned. It is a plain HashSet shared
        /// between concurrent callers, so every read and write is done under lock on the set
        /// itself. Nothing in this class removes entries.
        /// </summary>
        private readonly HashSet<string> unknownUsers;
        private const int MaxMentionUserCount = 10;
        private const int MaxGroupQuery = 500;

        public UserManagerService(IUserConnectionsProvider connectionsProvider, IProjectSettings projectSettings)
        {
            usersCache = new ConcurrentDictionary<UserIDKey, UserProfileInfo>();
            groupCache = new ConcurrentDictionary<string, IEnumerable<GroupMentionInfo>>();
            unknownUsers = new HashSet<string>();
            this.connectionsProvider = connectionsProvider;
            this.projectSettings = projectSettings;
        }

        /// <summary>
        /// Order-preserving is not guaranteed: cached users come first, then users in the order the
        /// IDS services return them. A null or empty input returns an empty sequence without
        /// touching the semaphore.
        /// </summary>
        public async Task<IEnumerable<UserProfileInfo>> GetUsersInfoByID(string[] userGuids, IProjectInfo projectInfo)
        {
            if (userGuids is null || !userGuids.Any())
            {
                return Enumerable.Empty<UserProfileInfo>();
            }

            List<UserProfileInfo> result = new List<UserProfileInfo>();
            HashSet<string> notCachedUsers = new HashSet<string>();

            IEnumerable<UserIDKey> usersToQuery;
            // Known-unknown IDs are dropped here so they never trigger another remote query.
            lock (unknownUsers)
            {
                usersToQuery = userGuids.Except(unknownUsers).Select(u => new UserIDKey(u)).ToList();
            }

            // GetCachedUsers fills notCachedUsers with the identifiers of every key that missed
            // the cache.
            result.AddRange(GetCachedUsers(usersToQuery, notCachedUsers));

            if (!notCachedUsers.Any())
            {
                return result;
            }

            // This is a lazy projection over notCachedUsers itself. It is safe only because
            // GetCachedUsers snapshots its input with ToList before it mutates the same set.
            usersToQuery = notCachedUsers.Select(u => new UserIDKey(u));

            // Double-checked pattern: the cache is probed once without the semaphore and again
            // after acquiring it. This is because another caller may have filled it while this one
            // waited.
            await querySemaphor.WaitAsync();
            try
            {
                result.AddRange(GetCachedUsers(usersToQuery, notCachedUsers));
                if (!notCachedUsers.Any())
                {
                    return result;
                }

                string idsServiceUrl = projectSettings.GetIDSServiceUrl(projectInfo);
                string sessionId = projectSettings.GetSessionId(projectInfo);

                // Records tenant keys that carry a global ID, so global results can be linked back
                // to their tenant user ID.
                HashSet<UserIDKey> userIdMappings = new HashSet<UserIDKey>();

                var localUsers = await QueryUsersAsync(notCachedUsers.ToArray(), idsServiceUrl, sessionId);
                if (localUsers != null)
                {
                    foreach (IDS_User userRaw in localUsers.QueryResult.Records)
                    {
                        IDSUser user = new IDSUser(userRaw);
                        UserIDKey key = new UserIDKey(user.GlobalUserGuid, user.UserId, user.Email);

                        // A tenant record without a global ID is final and cached now. Otherwise,
                        // its global ID is queued for the global IDS pass and the key is
                        // remembered for mapping.
                        if (string.IsNullOrEmpty(key.GlobalUserID))
                        {
                            result.Add(AddToCache(key, user, idsServiceUrl));
                        }
                        else
                        {
                            notCachedUsers.Add(key.GlobalUserID);
                            userIdMappings.Add(key);
                        }

                        // Removing the tenant ID marks the requested ID as answered. What remains
                        // is either a queued global ID or an ID this tenant did not know.
                        notCachedUsers.Remove(key.TennantUserID);
                    }
                }

                // check from GlobalIDS
                if (notCachedUsers.Any())
                {
                    idsServiceUrl = this.connectionsProvider.GetGlobalIDsServiceUrl();
                    sessionId = this.connectionsProvider.GetGlobalSessionID();
                    // With no global session the global pass is skipped. Whatever is still in
                    // notCachedUsers is then recorded as unknown below.
                    if (!string.IsNullOrEmpty(sessionId))
                    {
                        var globalUsers = await QueryUsersAsync(notCachedUsers.ToArray(), idsServiceUrl, sessionId);
                        if (globalUsers is null)
                        {
                            // A failed global query returns early, before the unknown-user step,
                            // so these IDs are retried on the next call.
                            return result;
                        }

                        foreach (IDS_User userRaw in globalUsers.QueryResult.Records)
                        {
                            IDSUser user = new IDSUser(userRaw);
                            // Links the global record back to the tenant key whose GlobalUserID
                            // equals the record's UserId, and takes its TennantUserID.
                            var userKey = userIdMappings.FirstOrDefault(u => string.Equals(u.GlobalUserID, user.UserId)).TennantUserID;
                            UserIDKey key = new UserIDKey(user.UserId, userKey, user.Email);
                            // Passing true marks the profile as using global IDs even when the
                            // global record has no GlobalUserGuid of its own.
                            result.Add(AddToCache(key, user, idsServiceUrl, true));
                            notCachedUsers.Remove(key.GlobalUserID);
                        }
                    }
                }

                if (notCachedUsers.Any())
                {
                    lock (unknownUsers)
                    {
                        // Any ID still unresolved after both passes is blacklisted for the
                        // lifetime of this instance.
                        unknownUsers.UnionWith(notCachedUsers);
                    }
                }

                return result;
            }
            finally
            {
                querySemaphor.Release();
            }
        }

        /// <summary>
        /// Searches the tenant IDS of the project within the server organization account. Results
        /// are wrapped with the flag set to true, whereas the global search passes false.
        /// </summary>
        public async Task<IEnumerable<MentionMemberInfo>> SearchServerOrganizationUsersAsync(string searchText, IProjectInfo projectInfo)
        {
            string idsServiceUrl = projectSettings.GetIDSServiceUrl(projectInfo);
            string sessionID = projectSettings.GetSessionId(projectInfo);
            string accountGuid = connectionsProvider.GetServerOrganizationGuid();

            await querySemaphor.WaitAsync();
            try
            {
                return (await DoUserSearch(searchText, idsServiceUrl, sessionID, accountGuid, false))
                    .Select(u => new UserMentionInfo(u, true));
            }
            finally
            {
                querySemaphor.Release();
            }
        }

        /// <summary>
        /// Searches the global IDS, scoped to the logged-in user's organization, using the global
        /// session.
        /// </summary>
        public async Task<IEnumerable<MentionMemberInfo>> SearchGlobalIdsUsersAsync(string searchText)
        {
            string idsServiceUrl = connectionsProvider.GetGlobalIDsServiceUrl();
            string sessionID = connectionsProvider.GetGlobalSessionID();
            string accountGuid = connectionsProvider.GetLoggedInUserOrganizationID();

            await querySemaphor.WaitAsync();
            try
            {
                return (await DoUserSearch(searchText, idsServiceUrl, sessionID, accountGuid, true))
                    .Select(u => new UserMentionInfo(u, false));
            }
            finally
            {
                querySemaphor.Release();
            }
        }

        /// <summary>
        /// Must be called with querySemaphor held. It returns at most MaxMentionUserCount users per
        /// query. Cached profiles are reused, and only the rest are built and cached from the raw
        /// records.
        /// </summary>
        private async Task<IEnumerable<UserProfileInfo>> DoUserSearch(string query, string idsUrl, string sessionId,
            string orgaziationGuid, bool isGlobal)
        {
            List<UserProfileInfo> result = new List<UserProfileInfo>();

            IDSClientSM idsClient = new IDSClientSM(idsUrl) {SessionID = sessionId};
            // The same search text is placed in the email, full-name and user-name fields, with
            // inexact matching and only active accounts requested.
            var filter = new IDSUserFilter
            {
                AccountId = orgaziationGuid,
                EMail = query,
                FullName = query,
                UserName = query,
                Exact = false,
                ActivationStatus = "Active"
            };

            IDSQueryUsers rawResult =
                await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => idsClient.QueryUsersDetailsAsync(filter, MaxMentionUserCount));
            if (rawResult is null)
            {
                return Enumerable.Empty<UserProfileInfo>();
            }

            // Global records are keyed by their UserId, with an empty tenant ID. Tenant records
            // are keyed by GlobalUserGuid plus their tenant UserId.
            var userGuids = isGlobal
                ? rawResult.Records?.Select(u => new UserIDKey(u.UserId, string.Empty, u.Email))
                : rawResult.Records?.Select(u => new UserIDKey(u.GlobalUserGuid, u.UserId, u.Email));
            HashSet<string> notCached = new HashSet<string>();
            var cached = this.GetCachedUsers(userGuids, notCached);
            result.AddRange(cached);
            if (notCached.Any())
            {
                // A raw record is rebuilt only if its GlobalUserGuid or UserId appears in the
                // not-cached set, compared case-insensitively.
                foreach (IDSUser user in rawResult.Records.Where(u => notCached.Any(id => id.Equals(u.GlobalUserGuid, StringComparison.OrdinalIgnoreCase)
                                                                || id.Equals(u.UserId, StringComparison.OrdinalIgnoreCase))))
                {
                    UserIDKey key;
                    // Records without a global GUID are keyed by UserId alone, matching how global
                    // search results are keyed above.
                    if (string.IsNullOrEmpty(user.GlobalUserGuid))
                    {
                        key = new UserIDKey(user.UserId, string.Empty, user.Email);
                    }
                    else
                    {
                        key = new UserIDKey(user.GlobalUserGuid, user.UserId, user.Email);
                    }

                    var mentionUser = this.AddToCache(key, user, idsUrl, isGlobal);
                    result.Add(mentionUser);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Filters the cached group list by a case-insensitive prefix match on the name. Groups
        /// with a null or empty name never match, even for an empty search text.
        /// </summary>
        public async Task<IEnumerable<MentionMemberInfo>> SearchGroupsAsync(string searchText, bool searchActiveOnly, IProjectInfo projectInfo) =>
            (await this.DoGroupSearch(searchActiveOnly, projectInfo)).Where(g =>
                !string.IsNullOrEmpty(g.MemberName) && g.MemberName.StartsWith(searchText, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Groups are cached per managed project GUID and activeOnly flag with no expiry.
        /// </summary>
        private async Task<IEnumerable<MentionMemberInfo>> DoGroupSearch(bool activeOnly, IProjectInfo projectInfo)
        {
            string cacheKey = projectInfo.ManagedProjectGUID + "|" + activeOnly;
            // Fast path without the semaphore. The check is repeated after acquiring it, so
            // concurrent first calls query IDS only once.
            if (groupCache.TryGetValue(cacheKey, out var groups))
            {
                return groups;
            }

            await querySemaphor.WaitAsync();
            try
            {
                if (this.groupCache.TryGetValue(cacheKey, out groups))
                {
                    return groups;
                }

                string idsServiceUrl = projectSettings.GetIDSServiceUrl(projectInfo);
                string sessionId = projectSettings.GetSessionId(projectInfo);

                List<GroupMentionInfo> result = new List<GroupMentionInfo>();
                IDSClientSM idsClient = new IDSClientSM(idsServiceUrl) {SessionID = sessionId};

                IDSGroupFilter filter = new IDSGroupFilter(activeOnly); //exclude deleted groups action
                IDSQueryGroups queryGroupsResults = await CallWrapperHelper
                    .RunAndHandleSessionExpiredAsync(() => idsClient.QueryGroupDetailsAsync(filter, MaxGroupQuery));
                if (queryGroupsResults is null)
                {
                    // A null response is not cached, so the next call queries IDS again.
                    return Enumerable.Empty<GroupMentionInfo>();
                }

                foreach (IDSParameterList parameters in queryGroupsResults.Groups)
                {
                    // Each group arrives as a name/value parameter list. Missing "GroupId" or
                    // "Name" entries yield null, since the lookups compare names case-sensitively.
                    string groupId = parameters.FirstOrDefault(g => string.Equals(g.Name, "GroupId"))?.Value;
                    string groupName = parameters.FirstOrDefault(g => string.Equals(g.Name, "Name"))?.Value;
                    GroupMentionInfo group = new GroupMentionInfo(groupId, groupName, AclTrusteeType.Group, true);
                    result.Add(group);
                }

                // AddOrUpdate overwrites any entry with this key, and the list stored here is the
                // same one returned.
                groupCache.AddOrUpdate(cacheKey, result, (k, v) => result);
                return result;
            }
            finally
            {
                querySemaphor.Release();
            }
        }

        /// <summary>
        /// For each key, scans the whole cache, so cost grows with cache size times key count. On a
        /// hit, all three identifiers of the key are removed from notCachedUsers. On a miss, the
        /// tenant and global IDs (or only the email when searchByEmail is set) are added.
        /// </summary>
        private IEnumerable<UserProfileInfo> GetCachedUsers(IEnumerable<UserIDKey> userIdKeys, HashSet<string> notCachedUsers, bool searchByEmail = false)
        {
            List<UserProfileInfo> users = new List<UserProfileInfo>();
            // ToList snapshots the keys first. Callers pass projections over notCachedUsers
            // itself, and changing a HashSet while enumerating it would throw.
            foreach (var key in userIdKeys.ToList())
            {
                var user = this.usersCache.FirstOrDefault(u => u.Key.Equals(key)).Value;
                if (user is null)
                {
                    if (searchByEmail)
                    {
                        notCachedUsers.Add(key.EmailAddress);
                    }
                    else
                    {
                        notCachedUsers.Add(key.TennantUserID);
                        notCachedUsers.Add(key.GlobalUserID);
                    }
                }
                else
                {
                    users.Add(user);
                    notCachedUsers.Remove(key.EmailAddress);
                    notCachedUsers.Remove(key.GlobalUserID);
                    notCachedUsers.Remove(key.TennantUserID);
                }
            }

            return users;
        }

        /// <summary>
        /// Builds a profile whose IDs come from the key and whose display fields come from the IDS
        /// record. An existing entry with an equal key is replaced.
        /// </summary>
        private UserProfileInfo AddToCache(UserIDKey userKey, IDSUser user, string idsServiceUrl, bool isGlobal = false)
        {
            UserProfileInfo userInfo = new UserProfileInfo
            {
                UserID = userKey.TennantUserID,
                GlobalUserID = userKey.GlobalUserID,
                EmailAddress = user.Email,
                UserName = user.UserName,
                FirstName = user.FirstName,
                LastName = user.LastName,
                UseGlobalIDs = !string.IsNullOrEmpty(user.GlobalUserGuid) | isGlobal,
                IdsServiceUrl = idsServiceUrl,
                ProfilePictureName = user.ProfilePictureName,
                DefaultIconBrush = user.DefaultAvatarBrush
            };

            this.usersCache.AddOrUpdate(userKey, userInfo, (k, v) => userInfo);
            return userInfo;
        }

        /// <summary>
        /// Queries users by explicit ID list with no text, app, status or account filter, returning
        /// at most 100 rows. The result is null when the wrapped call yields nothing, which every
        /// caller checks.
        /// </summary>
        private async Task<IDSServiceProxy.QueryUsersDetailsResponse> QueryUsersAsync(string[] usersIDs, string idsServerUrl, string sessionID)
        {
            IDSClientSM idsClient = new IDSClientSM(idsServerUrl) {SessionID = sessionID};

            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() =>
                    idsClient.QueryUsersAsync(
                        usersIDs,
                        string.Empty, //query
                        string.Empty, //apps
                        string.Empty, //user statuses
                        string.Empty, //account id
                        false, //sortByDateOnly
                        100, //max rows
                        string.Empty));
        }

        /// <summary>
        /// Returns up to maxRecords cached profiles in the dictionary's enumeration order, which is
        /// unspecified. A zero or negative maxRecords gives an empty result.
        /// </summary>
        public IEnumerable<MentionMemberInfo> GetCachedMentionUsers(int maxRecords)
        {
            var length = Math.Min(this.usersCache.Count, maxRecords);
            return this.usersCache.Values.Take(length).Select(u => new UserMentionInfo(u, false));
        }

        /// <summary>
        /// Uses the group list cached under activeOnly false and keeps groups whose ID exactly
        /// matches one in groupIDs. The match is ordinal and case-sensitive.
        /// </summary>
        public async Task<IEnumerable<MentionMemberInfo>> GetGroupsInfoByID(string[] groupIDs, IProjectInfo projectInfo) =>
            (await this.DoGroupSearch(false, projectInfo)).Where(g => groupIDs.Contains(g.ID));

        /// <summary>
        /// Asks the projects service which of the given users may view the project. A null service
        /// response is passed on as a null result rather than an empty ProjectPermissions.
        /// </summary>
        public async Task<ProjectPermissions> GetProjectUsersPermission(IProjectInfo projectInfo, string[] userIDs, string[] userNames)
        {
            ProjectPermissions result = new ProjectPermissions();

            string sessionID = projectSettings.GetSessionId(projectInfo);
            string globalSessionId = connectionsProvider.GetGlobalSessionID();
            string serverUrl = projectSettings.GetProjectsServiceUrl(projectInfo);
            string projectGuid = projectInfo.ManagedProjectGUID;
            ProjectsClient client = new ProjectsClient(serverUrl) {SessionID = sessionID};

            ProjectUsersPermissions results =
                await CallWrapperHelper
                    .RunAndHandleSessionExpiredAsync(() => client.CheckProjectUsersPermissionAsync(sessionID, globalSessionId ?? string.Empty, projectGuid,
                        (uint) OperationIDs.View, userIDs, userNames));
            if (results is null)
            {
                return null;
            }

            result.CurrentUserCanShare = results?.CurrentUserCanShare ?? false;

            // UserPermissions is assigned only when the service returned a list, so callers must
            // allow it to be unset.
            if (results?.UsersHavePermissions != null)
            {
                result.UserPermissions = new List<UserPermission>();
                foreach (ProjectUserPermission permission in results.UsersHavePermissions)
                {
                    result.UserPermissions.Add(new UserPermission(permission.UserId, permission.UserName, permission.HasPermission));
                }
            }

            return result;
        }

        /// <summary>
        /// Lists the project's external ACL user trustees and resolves them through
        /// GetUsersInfoByID. That means unknown IDs are skipped, and the semaphore is taken there,
        /// not here.
        /// </summary>
        public async Task<IEnumerable<MentionMemberInfo>> SearchExternalUsersAsync(string searchText, IProjectInfo projectInfo)
        {
            string sessionID = projectSettings.GetSessionId(projectInfo);
            string globalSessionId = connectionsProvider.GetGlobalSessionID();

            string serverUrl = projectSettings.GetProjectsServiceUrl(projectInfo);
            string projectGuid = projectInfo.ManagedProjectGUID;

            var projectsClient = new ProjectsClient(serverUrl) {SessionID = sessionID};
            ProjectShareData data = await projectsClient.GetAclAsync(projectGuid);

            List<MentionMemberInfo> result = new List<MentionMemberInfo>();
            List<string> ids = new List<string>();

            if ((data?.ExternalAcl != null) && data.ExternalAcl.Any())
            {
                // Only user trustees are kept, so group entries in the external ACL are ignored.
                IEnumerable<string> userGuids = data.ExternalAcl.Where(acl => acl.TrusteeType == (uint) AclTrusteeType.User).Select(acl => acl.TrusteeGUID);
                ids.AddRange(userGuids);
            }
            else
            {
                // No ACL data, or an empty external ACL, returns an empty list without any IDS
                // query.
                return result;
            }

            var users = await this.GetUsersInfoByID(ids.ToArray(), projectInfo);
            result.AddRange(users.Select(u => new UserMentionInfo(u, false)));

            return result;
        }
    }
}
