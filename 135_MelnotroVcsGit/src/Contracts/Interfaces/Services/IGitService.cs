/*
 * Contract of the provider's Git work: repository-wide steps such as clone, pull, push and commit,
 * per-file steps on host file-name lists, status and revision queries, and path lookups. Most
 * methods report through GitOperationResult, so callers check IsSuccess and read Message on
 * failure, while Fetch answers a bare bool and the queries return their data directly. Many calls
 * take the host project, which the design vault's connection test passes as null.
 */
using System;
using System.Collections.Generic;
using DXP;
using Melnotro.Vcs.Git.Contracts.Models;

namespace Melnotro.Vcs.Git.Contracts.Interfaces.Services
{
    /// <summary>The Git work of a project: a path may be any file or folder inside a working copy.</summary>
    public interface IGitService
    {
        GitOperationResult Clone(AuthSettings auth, string repositoryAddress, string path, IVcsProject vcsProject);
        GitOperationResult Pull(string path, UserIdentity userIdentity, IVcsProject vcsProject);
        GitOperationResult Push(AuthSettings auth, string remoteAddress, string path, UserIdentity userIdentity, IVcsProject vcsProject);
        bool Fetch(string path, IVcsProject vcsProject);
        GitOperationResult Stage(IVcsFileNames fileNames);
        GitOperationResult Unstage(IVcsFileNames fileNames);
        GitOperationResult Commit(string localDirectory, IVcsFileNames fileNames, string comment, UserIdentity userIdentity, IVcsProject vcsProject);
        /// <summary>
        /// Like Commit, but also takes an explicit commit time and an author string.
        /// </summary>
        GitOperationResult CommitEx(string localDirectory, IVcsFileNames fileNames, long commitTime, string author, string comment, UserIdentity userIdentity, IVcsProject vcsProject);
        /// <summary>
        /// Purge stays off unless a caller passes true.
        /// </summary>
        GitOperationResult Remove(IVcsFileNames fileNames, bool purge = false);
        GitOperationResult Rename(string oldName, string newName);
        /// <summary>
        /// The files that were reverted come back through revertedFileNames as well as the result.
        /// </summary>
        GitOperationResult Revert(IVcsFileNames fileNames, out IVcsFileNames revertedFileNames);
        GitOperationResult ResolveUseWorking(IVcsFileNames fileNames, UserIdentity userIdentity, IVcsProject vcsProject);
        GitOperationResult CleanUp(IVcsFileNames folders);
        GitOperationResult ExtractRevision(string fileName, string revision, string revisionFileName);
        GitOperationResult CheckoutRevision(string repositoryLocalPath, string revision, bool force);
        GitOperationResult Export(string path, string localDirectory);
        GitOperationResult CreateSilently(RepositorySettings settings, string initComment, UserIdentity userIdentity);
        GitOperationResult ImportFiles(string remotePath, string projectFolder, ICollection<string> stageFiles);
        GitOperationResult GetTestConnectionResult(AuthSettings auth, string repositoryAddress, bool silentMode, IVcsProject vcsProject);
        /// <summary>
        /// No fetch is forced unless forceFetch is true; GetLocalStatus takes neither a project nor
        /// a fetch flag.
        /// </summary>
        NGitFileStatus GetStatus(string filename, IVcsProject vcsProject, bool forceFetch = false);
        NGitFileStatus GetLocalStatus(string filename);
        /// <summary>
        /// statusCallback receives a file name together with its status, and the last-revisions
        /// cache is passed in by the caller.
        /// </summary>
        NGitFileStatus GetStatusWithPrefetch(string filename, IVcsProject vcsProject, Action<string, NGitFileStatus> statusCallback, ILastRevisionsCache lastRevisionsCache);
        /// <summary>
        /// fetchData defaults to true; GetLocalRevisions takes only the file name.
        /// </summary>
        IVcsRevisions GetRevisions(string fileName, IVcsProject vcsProject, bool fetchData = true);
        IVcsRevisions GetLocalRevisions(string fileName);
        string GetAuthor(UserIdentity userIdentity);
        string GetAddressByPath(string fullPath);
        string GetLocationInRepository(string fullPath);
        string GetWorkingCopyRoot(string path);
        string GetOldPath(string filePath);
        List<string> GetOldPaths(IList<string> paths);
        string[] GetIgnoredFiles(string path);
        void GetFileList(string localFolderFullPath, IVcsFileNames fileNames);
        void GetAllRepositoryFiles(IVcsFileNames fileNames, string repositoryPath);
        /// <summary>
        /// Ahead and behind counts are asked by repository address and cover the active branch
        /// only.
        /// </summary>
        int GetAheadCountOfActiveBranch(string repositoryAddress);
        int GetBehindCountOfActiveBranch(string repositoryAddress);
        string RemoteSwitchSSHToHttps(string path);
        /// <summary>
        /// Takes a source and target project, the target repository address and the files to move
        /// across.
        /// </summary>
        void SwitchVcsProjects(IVcsProject sourceProject, IVcsProject targetProject, string targetRepositoryAddress, IStrings filesToMigrate);
    }
}
