/*
 * Implements IShareManagerProvider by building a SharingServiceClientRest for each call and
 * passing it the active connection's global session id along with the tenant and the subject or
 * service name. GetTokenForSubjectAsync is GetTokenByAccessLevelAsync fixed at view access. User
 * search goes to IShareMembersProvider, and each member found is mapped to a User.
 */
using System.Linq;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.ProjectDialogs.UI.Services
{
    /// <summary>
    /// Reaches a project kept in another tenant: the sharing service issues the access tokens and
    /// names the tenant's service addresses; people are found in the global user directory.
    /// </summary>
    public class ShareManagerProvider : IShareManagerProvider
    {
        /// <summary>
        /// View access, as the integer level the token request takes.
        /// </summary>
        private const int SubjectAccessLevel = (int)AccessRights.View;

        private readonly IActiveConnectionProvider connectionProvider;
        private readonly IShareMembersProvider shareMembersProvider;

        public ShareManagerProvider(IActiveConnectionProvider connectionProvider, IShareMembersProvider shareMembersProvider)
        {
            this.connectionProvider = connectionProvider;
            this.shareMembersProvider = shareMembersProvider;
        }

        public Task<string> GetTokenByAccessLevelAsync(string tenantID, string subjectID, int accessLevel)
        {
            return CreateClient().GetSubjectToken(connectionProvider.GlobalSessionId, tenantID, subjectID, accessLevel);
        }

        public Task<string> GetTokenForSubjectAsync(string tenantID, string subjectID)
        {
            return GetTokenByAccessLevelAsync(tenantID, subjectID, SubjectAccessLevel);
        }

        public Task<string> GetServiceURLAsync(string tenantID, string serviceName)
        {
            return CreateClient().GetServiceUrl(connectionProvider.GlobalSessionId, tenantID, serviceName);
        }

        public async Task<User[]> SearchUsersAsync(string text)
        {
            var members = await shareMembersProvider.SearchGlobalIdsUsersAsync(text);
            return members.Select(member => new User
            {
                GUID = member.Id,
                UserName = member.UserName,
                Email = member.Email,
                FirstName = member.FirstName,
                LastName = member.LastName,
                FullName = $"{member.FirstName} {member.LastName}".Trim(),
                OrganizationName = member.OrganizationName,
                IsFromMyWorkspace = member.IsTenantMember
            }).ToArray();
        }

        private SharingServiceClientRest CreateClient()
        {
            // A new client is built against the current connection's sharing service URL each
            // time, so the URL is read again on every call.
            return new SharingServiceClientRest(connectionProvider.GetSharingServiceUrl(), "1.0");
        }
    }
}
