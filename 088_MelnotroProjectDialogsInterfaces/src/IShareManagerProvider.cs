using System.Threading.Tasks;
using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Sharing tokens and service addresses of other tenants, for projects shared with the user,
    /// and the users a project can be shared with.
    /// </summary>
    public interface IShareManagerProvider
    {
        Task<string> GetTokenByAccessLevelAsync(string tenantID, string subjectID, int accessLevel);

        Task<string> GetTokenForSubjectAsync(string tenantID, string subjectID);

        Task<string> GetServiceURLAsync(string tenantID, string serviceName);

        Task<User[]> SearchUsersAsync(string text);
    }
}
