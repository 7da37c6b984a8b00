/*
 * Asynchronous server-folder queries by folder GUID: subfolders, subfolders with projects, or the
 * folder's path.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IProjectFoldersProvider
    {
        Task<List<ServerFolder>> GetSubfoldersAsync(string folderGuid);

        Task<List<ServerFolder>> GetSubfoldersWithProjectsAsync(string folderGuid);

        Task<string> GetFolderPathAsync(string folderGuid);
    }
}
