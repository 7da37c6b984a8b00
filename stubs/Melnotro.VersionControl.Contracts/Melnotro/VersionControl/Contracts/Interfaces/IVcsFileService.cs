// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IVcsFileService.
using System.Collections.Generic;
using Melnotro.VersionControl.Contracts.Models;
using RT_VCSFileNames;
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IVcsFileService
    {
        ICollection<FileModel> GetFiles(string folderPath, bool hideProjectFilesNotInProject, string projectPath);
        ICollection<FileModel> GetChangedFiles(string folderPath, bool hideProjectFilesNotInProject, string projectPath);
        ICollection<FileModel> GetOutdatedFiles(string folderPath, bool hideProjectFilesNotInProject, string projectPath);
        ICollection<FileModel> GetDeletedFiles(IVcsProject vcsProject);
        FileModel CreateFileModel(string filePath, string projectPath);
        IVcsFileNames DeleteFiles(IVcsFileNames fileNames);
        bool ValidateProjectRepository(IVcsProject vcsProject, string projectPath, bool saveToServer);
        void RenameFile(string oldValue, string newValue);
        void OpenObject(FileModel fileModel);
    }
}
