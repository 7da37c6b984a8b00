/*
 * Returns LocalFolder sequences for a folder path: its subfolders, or folders from a root.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface ILocalFoldersProvider
    {
        IEnumerable<LocalFolder> GetSubfolders(string folderPath);

        IEnumerable<LocalFolder> GetFoldersFromRoot(string folderPath);
    }
}
