// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IVcsFolderService.
using System.Collections.Generic;
using Melnotro.VersionControl.Contracts.Models;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IVcsFolderService
    {
        IEnumerable<FolderModel> GetFolders(string folderPath, bool hideIgnored);
    }
}
