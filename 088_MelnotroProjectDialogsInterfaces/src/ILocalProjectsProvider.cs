/*
 * Produces LocalProject entries: all in a folder asynchronously, or one for a given file path
 * synchronously.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface ILocalProjectsProvider
    {
        Task<IEnumerable<LocalProject>> GetProjectsInFolderAsync(string folderPath);

        LocalProject GetProjectByPath(string filePath);
    }
}
