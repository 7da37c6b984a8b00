// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IVcsProjectService.
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IVcsProjectService
    {
        IVcsProject GetVcsProjectFromPath(string path);
        IVcsProject GetCurrentVcsProject();
        string GetCurrentDxpProjectFilePath();
        bool IsDocumentInProject(string projectPath, string filePath);
        string GetFileStatusStringInCurrentProject(string filePath);
        TVCSStatusSet GetFileStatusForFileInCurrentProject(string filePath);
        int GetWarningLevelSave();
        void MoveFile(string oldPath, string newPath);
        bool IsTasksSupported();
        bool IsPcbCompareLocalChangesSupported();
        bool IsSchCompareLocalChangesSupported();
        bool IsBomCompareLocalChangesSupported();
    }
}
