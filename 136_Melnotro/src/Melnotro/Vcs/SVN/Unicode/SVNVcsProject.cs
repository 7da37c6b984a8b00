using System;
using System.IO;
using System.Runtime.InteropServices;
using Melnotro.Vcs.Common.Classes;
using Melnotro.Vcs.SVN.Unicode.Utils;
using DXP;

namespace Melnotro.Vcs.SVN.Unicode
{
    /// <summary>
    /// The Subversion provider's version-controlled project, as the host drives it: the project's working copy and
    /// its folder in the repository are one connection string, and each call goes through SVNProxy to the client
    /// library version chosen for that connection.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class SVNVcsProject : IVcsProject
    {
        private readonly SVNConnectionString connectionString = new SVNConnectionString();
        private string projectName;
        private IDXPProject dxpProject;

        private static SVNProxy Proxy => SVNProxy.GetInstance();

        private static int ToResult(bool success) => (int)(success ? TVcsResult.tvcs_res_K_Ok : TVcsResult.tvcs_res_E_Fail);

        public string GetProjectName() => projectName;

        public void SetProjectName(string value) => projectName = value;

        public IDXPProject GetProject() => dxpProject;

        public void SetProject(IDXPProject project) => dxpProject = project;

        public string GetLocalProj() => connectionString.WorkingCopyFullPath;

        public void SetLocalProj(string value) => connectionString.WorkingCopyFullPath = value ?? string.Empty;

        /// <summary>The URL of the project's folder in the repository.</summary>
        public string GetAuxProj() => connectionString.ExportTo_FullConnectionString();

        public void SetAuxProj(string value) => connectionString.ImportFrom_FullConnectionString(value);

        public string GetRepositoryRoot() => connectionString.RepositoryRoot;

        /// <summary>136 keeps no list of Subversion repositories: the host hands its design vault in to CheckoutProject.</summary>
        public IVcsDesignVault DesignVault() => null;

        /// <summary>The project file's folder is the working copy; its repository URL and root are read from it.</summary>
        public void LoadFromFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return;
            connectionString.WorkingCopyFullPath = Path.GetDirectoryName(fileName);
            Proxy.GetInfoOnWorkingCopy(connectionString);
        }

        /// <summary>Checks the folder path of the vault's repository out into localPath; empty on success.</summary>
        public string CheckoutProject(IVcsDesignVault designVault, string path, string localPath, string relPath)
        {
            connectionString.SetState_AsURL(designVault.GetRepositoryAddress());
            connectionString.SubDirectoryInRepository = SVNUtil.BackSlashesToSlashes(path ?? string.Empty).Trim('/');
            connectionString.WorkingCopyFullPath = localPath;
            return Proxy.Checkout(connectionString, true, false) ? string.Empty : "Cannot check out " + connectionString.ExportTo_FullConnectionString();
        }

        public string Add(IVcsFileNames fileNames, string comment, TVcsAddFlagSet flags) => Proxy.AddFiles(connectionString, comment, fileNames, false);

        public int Commit(IVcsFileNames fileNames, string comment) => ToResult(Proxy.Commit(connectionString, comment, fileNames) == string.Empty);

        /// <summary>No files brings the whole working copy up to date.</summary>
        public int Update(IVcsFileNames fileNames, bool force) => ToResult(fileNames.GetCount() == 0
            ? Proxy.BringToDate(connectionString)
            : Proxy.Update(connectionString, fileNames, force, true, true));

        public int Remove(IVcsFileNames fileNames, string comment) => ToResult(Proxy.Remove(connectionString, comment, fileNames));

        public int Rename(string oldName, string newName) => ToResult(Proxy.Move(connectionString, oldName, newName) == string.Empty);

        public int Resolve(IVcsFileNames fileNames) => ToResult(Proxy.Resolve(connectionString, fileNames));

        public string Revert(IVcsFileNames fileNames) => Proxy.Revert(connectionString, fileNames);

        public string RevertToRevision(string revision) => Proxy.RevertToRevision(connectionString, revision);

        public int GetRevision(string fileName, string revision, string revisionFileName) => ToResult(Proxy.ExtractRevision(connectionString, fileName, revision, revisionFileName, this));

        /// <summary>The repository log of the file's URL.</summary>
        public IVcsRevisions GetRevisions(string fileName)
        {
            var revisions = new VCSRevisions();
            if (Proxy.Info(connectionString, fileName, null, out var uri, out _, out _, out _) && Proxy.Log(connectionString, uri, null, out var logItems))
            {
                foreach (var item in logItems)
                    revisions.Add(new VcsRevisionInfo(item.Revision.ToString(), item.Author, item.Message, item.Time, false, string.Empty));
            }
            return revisions;
        }

        /// <summary>Subversion keeps no history in the working copy: the repository's log is the file's history.</summary>
        public IVcsRevisions GetLocalRevisions(string fileName) => GetRevisions(fileName);

        public TVCSStatusSet GetStatus(string fileName) => Proxy.GetStatus(connectionString, fileName, null, this);

        public TVCSStatusSet GetLocalStatus(string fileName) => Proxy.GetLocalStatus(connectionString, fileName, this);

        public TVCSStatusSet GetStatusWithPrefetch(string fileName, IVcsBackgroundThread thread) =>
            SVNProxy.GetInstance(thread).GetStatusWithPrefetch(connectionString, fileName, thread, this);

        /// <summary>Subversion asks the server in each status call: there is nothing to fetch beforehand.</summary>
        public bool Fetch() => true;

        public bool TestConnection(bool silentMode) => silentMode
            ? Proxy.TestConnection(connectionString, connectionString.ExportTo_URL(string.Empty))
            : Proxy.CheckRepositoryShowError(connectionString);

        public void SwitchTo(IVcsProject targetVcsProject, string targetRepositoryPath, IStrings filesToMigrate)
        {
            throw new NotSupportedException("A Subversion project is not moved to another repository.");
        }

        /// <summary>Subversion commits go straight to the server: there is nothing to push.</summary>
        public bool SupportsCommand(TVcsCommand command, string fileName) => command != TVcsCommand.tvcs_project_push;

        public bool SupportsService(string serviceName) =>
            string.Equals("VcsProject", serviceName) || nameof(SVNVcsProject).Equals(serviceName, StringComparison.OrdinalIgnoreCase);
    }
}
