/*
 * Asynchronous server-folder lookups: maps from item GUIDs to paths or GUIDs, the whole
 * ServerFolder tree, and one folder's subfolders.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IFoldersProvider
    {
        Task<Dictionary<string, string>> GetPathesAsync(IEnumerable<string> itemGuids);

        Task<Dictionary<string, string>> GetGuidsAsync(IEnumerable<string> itemGuids);

        Task<ServerFolder> GetFoldersTreeAsync();

        Task<List<ServerFolder>> GetSubfoldersAsync(string folderGuid);
    }
}
