/*
 * Looks up users, groups and permissions. Most methods take the IProjectInfo to query against.
 * SearchGlobalIdsUsersAsync takes only search text, and GetCachedMentionUsers returns
 * synchronously and takes a maxRecords count. GetProjectUsersPermission accepts both user ids and
 * user names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.Contracts.Services
{
    public interface IUserManagerService
    {
        Task<IEnumerable<UserProfileInfo>> GetUsersInfoByID(string[] userGuids, IProjectInfo projectInfo);

        Task<IEnumerable<MentionMemberInfo>> GetGroupsInfoByID(string[] groupIDs, IProjectInfo projectInfo);

        Task<IEnumerable<MentionMemberInfo>> SearchServerOrganizationUsersAsync(string searchText, IProjectInfo projectInfo);

        Task<IEnumerable<MentionMemberInfo>> SearchExternalUsersAsync(string searchText, IProjectInfo projectInfo);

        Task<IEnumerable<MentionMemberInfo>> SearchGroupsAsync(string searchText, bool searchActiveOnly, IProjectInfo projectInfo);

        Task<IEnumerable<MentionMemberInfo>> SearchGlobalIdsUsersAsync(string searchText);

        IEnumerable<MentionMemberInfo> GetCachedMentionUsers(int maxRecords);

        Task<ProjectPermissions> GetProjectUsersPermission(IProjectInfo projectInfo, string[] userIDs, string[] userNames);
    }
}
