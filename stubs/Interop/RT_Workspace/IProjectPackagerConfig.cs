// Stand-in for the host's interop interface RT_Workspace.IProjectPackagerConfig.
namespace RT_Workspace
{
    public interface IProjectPackagerConfig
    {
        string GetArchiveFileName();
        void SetArchiveFileName(string argValue);
        bool GetUseAbsolutePaths();
        void SetUseAbsolutePaths(bool argValue);
        bool GetArchiveGenerated();
        void SetArchiveGenerated(bool argValue);
        bool GetArchiveOutputFolder();
        void SetArchiveOutputFolder(bool argValue);
        bool GetArchiveHistory();
        void SetArchiveHistory(bool argValue);
        bool GetArchiveEDIF();
        void SetArchiveEDIF(bool argValue);
        bool GetArchiveEntireProjectTree();
        void SetArchiveEntireProjectTree(bool argValue);
        bool GetCopyFilesInDiffDrive();
        void SetCopyFilesInDiffDrive(bool argValue);
        bool GetUnlinkFromServer();
        void SetUnlinkFromServer(bool argValue);
    }
}
