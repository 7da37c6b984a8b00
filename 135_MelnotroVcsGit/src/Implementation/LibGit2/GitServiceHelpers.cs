/*
 * Every operation opens a new Repository on the working folder that Discover finds and disposes it
 * before returning. Failures are logged and turned into either the caller's default value or a
 * failed GitOperationResult. Operations on a remote nest SafeExecuteWithRetry inside
 * SafeExecuteOnRepository: the remote's URL is the address that AuthHandler asks new credentials
 * for. MigrateRepository is separate and works through two RepositoryWrapper instances on folders
 * given directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DXP;
using LibGit2Sharp;
using Melnotro.Vcs.Git.Contracts;
using Melnotro.Vcs.Git.Contracts.Interfaces;
using Melnotro.Vcs.Git.Properties;
using Melnotro.Vcs.Git.Services;
using RT_LoggerInterfaces;

namespace Melnotro.Vcs.Git.Implementation.LibGit2
{
    /// <summary>
    /// Opens the repository a path belongs to and runs an operation on it, turning failures into
    /// results; operations on a remote are run again with a new sign-in when the remote refuses it.
    /// </summary>
    internal class GitServiceHelpers
    {
        /// <summary>
        /// The operation runs at most three times: after a refused sign-in on attempts 1 and 2 the
        /// user may enter a new one, but a refusal on attempt 3 ends with the access-denied result.
        /// </summary>
        private const int MaxLogInAttempts = 3;

        private readonly AuthHandler authHandler;
        private readonly IUIFactory uiFactory;
        /// <summary>
        /// May be null; every log call goes through ?. so a missing logger only loses the message.
        /// </summary>
        private readonly ILogger logger;

        public GitServiceHelpers(AuthHandler authHandler, IUIFactory uiFactory, ILogger logger)
        {
            this.authHandler = authHandler;
            this.uiFactory = uiFactory;
            this.logger = logger;
        }

        /// <summary>
        /// The working folder of the repository that holds the path, without a trailing separator;
        /// null outside a repository. A path that does not exist yet is looked up from its nearest
        /// existing parent.
        /// </summary>
        public string Discover(string path)
        {
            // For example, a new file C:\work\proj\new\a.txt is looked up from C:\work\proj when
            // neither the file nor the new folder exists yet; a path with no existing parent ends
            // as null.
            while (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                path = Path.GetDirectoryName(path);
            }

            var gitFolder = string.IsNullOrEmpty(path) ? null : Repository.Discover(path);
            if (gitFolder == null)
            {
                return null;
            }

            using (var repository = new Repository(gitFolder))
            {
                // A repository without a working folder gives null; a result like C:\work\proj\
                // becomes C:\work\proj.
                return repository.Info.WorkingDirectory?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
        }

        /// <summary>
        /// Outside a repository and on any exception the caller gets defaultValue and cannot tell
        /// the two apart; the exception is only logged.
        /// </summary>
        public T SafeExecuteOnRepository<T>(string path, Func<Repository, T> func, T defaultValue)
        {
            var root = Discover(path);
            if (root == null)
            {
                return defaultValue;
            }

            try
            {
                // The repository is disposed as soon as func returns, so func must finish reading
                // from it before it returns.
                using (var repository = new Repository(root))
                {
                    return func(repository);
                }
            }
            catch (Exception exception)
            {
                logger?.Error(exception.ToString());
                return defaultValue;
            }
        }

        public GitOperationResult SafeExecuteOnRepository(string path, Func<Repository, GitOperationResult> func)
        {
            var root = Discover(path);
            if (root == null)
            {
                // Unlike the generic overload, a missing repository is reported as a failure with
                // its own message.
                return new GitOperationResult(Resources.Git_NoRepositoryFound);
            }

            try
            {
                using (var repository = new Repository(root))
                {
                    return func(repository);
                }
            }
            catch (Exception exception)
            {
                logger?.Error(exception.ToString());
                return new GitOperationResult(exception);
            }
        }

        public void SafeExecuteOnRepository(string path, Action<Repository> action)
        {
            SafeExecuteOnRepository(path, repository =>
            {
                // The result is dropped, so the caller of this overload sees neither success nor
                // failure.
                action(repository);
                return GitOperationResult.Success;
            });
        }

        /// <summary>Runs an operation on the repository of a path and its default remote.</summary>
        public GitOperationResult SafeExecuteWithRetry(string path, Func<Repository, Remote, GitOperationResult> func,
            ICredentialsProvider credentialsProvider, IVcsProject vcsProject)
        {
            return SafeExecuteOnRepository(path, repository =>
            {
                // With no remote the address is null, so AuthHandler never asks for new
                // credentials and a refused sign-in fails at once.
                using (var remote = repository.GetDefaultRemote())
                {
                    return SafeExecuteWithRetry(remote?.Url, () => func(repository, remote), credentialsProvider, false, vcsProject);
                }
            });
        }

        public GitOperationResult SafeExecuteWithRetry(string address, Func<GitOperationResult> func, ICredentialsProvider credentialsProvider)
        {
            return SafeExecuteWithRetry(address, func, credentialsProvider, false, null);
        }

        /// <summary>
        /// A refused sign-in asks for a new one and tries again, at most MaxLogInAttempts times; any
        /// other failure ends in its result.
        /// </summary>
        public GitOperationResult SafeExecuteWithRetry(string address, Func<GitOperationResult> func,
            ICredentialsProvider credentialsProvider, bool silentMode, IVcsProject vcsProject)
        {
            // The loop ends only by a return; each pass is one try of func.
            for (var attempt = 1; ; attempt++)
            {
                // Reset before each try so that the credentials handler counts the attempts of
                // this try only.
                credentialsProvider.AttemptLogIn = 0;
                try
                {
                    return func();
                }
                catch (Exception exception) when (IsAuthenticationFailure(exception) && attempt < MaxLogInAttempts &&
                                                  authHandler.RequestNewCredentials(address, silentMode))
                {
                    // Reached only when the filter held; because && short-circuits, the
                    // credentials dialog appears only for an authentication failure below the
                    // limit, and the new sign-in is stored for the address before the loop tries
                    // again.
                    logger?.Error(exception.Message);
                }
                catch (Exception exception)
                {
                    logger?.Error(exception.ToString());
                    // Authentication failures past the limit, in silent mode or after a cancel get
                    // the access-denied message; other failures keep the exception's own text.
                    return new GitOperationResult(IsAuthenticationFailure(exception) ? Resources.Git_Client_AccessDenied : exception.Message);
                }
            }
        }

        private static bool IsAuthenticationFailure(Exception exception)
        {
            // Any message that contains the word in any letter case counts as a refused sign-in.
            return exception.Message.IndexOf("authentication", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Replays the history of the given files from the source working copy into the target one:
        /// one commit for each source commit that changed them, with the same message and author.
        /// </summary>
        public void MigrateRepository(string sourceFolder, string targetFolder, IEnumerable<string> files)
        {
            using (var source = new RepositoryWrapper(sourceFolder))
            using (var target = new RepositoryWrapper(targetFolder))
            {
                var fileObjects = new List<FileObject>();
                foreach (var file in files)
                {
                    fileObjects.Add(new FileObject(file));
                }

                // SwitchTo puts the source working copy at the commit, so the files copied below
                // have that commit's content.
                foreach (var patch in source.GetFilesHistory(fileObjects))
                {
                    source.SwitchTo(patch.Commit);
                    foreach (var filePatch in patch.FilePatches)
                    {
                        var targetPath = target.GetAbsoluteFilePath(filePatch.NewPath);
                        // A rename is repeated in the target only when the old file is there;
                        // otherwise the file is simply copied to its new path.
                        if (filePatch.ChangeKind == ChangeKind.Renamed && File.Exists(target.GetAbsoluteFilePath(filePatch.OldPath)))
                        {
                            target.Rename(filePatch.OldPath, filePatch.NewPath);
                        }

                        if (filePatch.ChangeKind == ChangeKind.Deleted)
                        {
                            File.Delete(targetPath);
                        }
                        else
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                            // Overwriting lets a later commit replace the content an earlier one
                            // copied.
                            File.Copy(source.GetAbsoluteFilePath(filePatch.NewPath), targetPath, true);
                        }

                        target.Stage(filePatch.NewPath);
                    }

                    // A commit with no changed files among those asked for creates no commit in
                    // the target.
                    if (patch.FilePatches.GetEnumerator().MoveNext())
                    {
                        target.Commit(patch.Commit.Message, patch.Commit.Author, patch.Commit.Committer);
                    }
                }
            }
        }
    }
}
