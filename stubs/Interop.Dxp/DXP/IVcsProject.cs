// Stand-in for the host's interop interface DXP.IVcsProject.
namespace DXP
{
    /// <summary>A design project under version control, as the host's version control panel drives it.</summary>
    public interface IVcsProject
    {
        string GetProjectName();
        void SetProjectName(string value);
        IDXPProject GetProject();
        void SetProject(IDXPProject project);
        string GetLocalProj();
        void SetLocalProj(string value);
        string GetAuxProj();
        void SetAuxProj(string value);
        string GetRepositoryRoot();
        IVcsDesignVault DesignVault();
        void LoadFromFile(string fileName);
        string CheckoutProject(IVcsDesignVault designVault, string path, string localPath, string relPath);
        string Add(IVcsFileNames fileNames, string comment, TVcsAddFlagSet flags);
        int Commit(IVcsFileNames fileNames, string comment);
        int Update(IVcsFileNames fileNames, bool force);
        int Remove(IVcsFileNames fileNames, string comment);
        int Rename(string oldName, string newName);
        int Resolve(IVcsFileNames fileNames);
        string Revert(IVcsFileNames fileNames);
        string RevertToRevision(string revision);
        int GetRevision(string fileName, string revision, string revisionFileName);
        IVcsRevisions GetRevisions(string fileName);
        IVcsRevisions GetLocalRevisions(string fileName);
        TVCSStatusSet GetStatus(string fileName);
        TVCSStatusSet GetLocalStatus(string fileName);
        TVCSStatusSet GetStatusWithPrefetch(string fileName, IVcsBackgroundThread thread);
        bool Fetch();
        bool TestConnection(bool silentMode);
        void SwitchTo(IVcsProject targetVcsProject, string targetRepositoryPath, IStrings filesToMigrate);
        bool SupportsCommand(TVcsCommand command, string fileName);
        bool SupportsService(string serviceName);
    }
}
