/*
 * Server access for projects: paged search via FindProjectsArgs and FindProjectsResult, listing by
 * folder, preview images, parameters, shares, sharing control, add-project validation and lookup
 * by GUID. Only GetProjectParameters is synchronous.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.Sdk.DxpAppServer.ProjectsProxy;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IProjectsProvider
    {
        Task<FindProjectsResult> FindProjectsAsync(FindProjectsArgs args);

        Task<List<Project>> GetProjectsInFolderAsync(string folderGuid);

        Task<List<Project>> GetProjectsInFoldersAsync(IEnumerable<string> folderGuids);

        Task<byte[]> GetPreviewImageAsync(string projectGuid);

        ManagedProjectParameter[] GetProjectParameters(string projectGuid);

        Task<List<ProjectShareItem>> GetProjectSharesAsync(string projectGuid, string createdByGuid, bool includeOrganization);

        /// <summary>
        /// Returns ValidationResultAddProject, whose Suggestion fields can offer a name, folder
        /// path and repository path.
        /// </summary>
        Task<ValidationResultAddProject> ValidateAddProjectAsync(string projectName, string vaultFolder,
            string repositoryGuid, string repositoryPath);

        /// <summary>
        /// Changes go as three separate arrays of new, changed and removed ProjectShareItem
        /// entries, plus a note.
        /// </summary>
        Task ShareProjectAsync(string projectGuid, string note,
            ProjectShareItem[] newMembers, ProjectShareItem[] changedMembers, ProjectShareItem[] removedMembers);

        /// <summary>
        /// Same three-array shape as ShareProjectAsync, but addressed by service URL, token and
        /// server project id.
        /// </summary>
        Task WIPShareProjectAsync(string serviceURL, string token, string serverProjectID, string note,
            ProjectShareItem[] shareItem, ProjectShareItem[] changeItem, ProjectShareItem[] removeItem);

        /// <summary>
        /// Takes sharing control as an int, the form ShareProjectModel.SharingControl holds.
        /// </summary>
        Task UpdateSharingControlAsync(string projectGuid, int projectSharingControl);

        Task<SharingPermission> GetSharingPermissionAsync(string projectGuid);

        Task<Project> GetProjectByGuidAsync(string projectGuid);

        Task<List<Project>> GetProjectsFromNonSharedFoldersAsync();

        Task<List<ProjectShareItem>> GetDefaultProjectAclAsync();
    }
}
