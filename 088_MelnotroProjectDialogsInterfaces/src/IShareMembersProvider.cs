using System.Threading.Tasks;
using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Finds the users and groups a project can be shared with.
    /// </summary>
    public interface IShareMembersProvider
    {
        Task<ShareMember[]> SearchUsersAsync(string text);

        Task<ShareMember[]> SearchGlobalIdsUsersAsync(string text);

        Task<ShareMember[]> SearchGroupsAsync(string text, bool activeOnly);

        Task<ShareMember[]> GetUsersByNamesAsync(string[] userNames);
    }
}
