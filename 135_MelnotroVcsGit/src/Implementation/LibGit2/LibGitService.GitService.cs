using DXP;
using LibGit2Sharp;
using Melnotro.Vcs.Git.Contracts;
using Melnotro.Vcs.Git.Contracts.Interfaces.Services;
using Melnotro.Vcs.Git.Contracts.Models;

namespace Melnotro.Vcs.Git.Implementation.LibGit2
{
    /// <summary>The calls of a project that bring their own sign-in: it is kept for the address first.</summary>
    internal partial class LibGitService : IGitService
    {
        public GitOperationResult Clone(AuthSettings auth, string repositoryAddress, string path, IVcsProject vcsProject)
        {
            credentialsProvider.CredentialsService.SetAuth(repositoryAddress, auth);
            return Clone(repositoryAddress, path, auth?.Method ?? AuthMethod.UsernamePassword, vcsProject);
        }

        public GitOperationResult Push(AuthSettings auth, string remoteAddress, string path, UserIdentity userIdentity, IVcsProject vcsProject)
        {
            credentialsProvider.CredentialsService.SetAuth(remoteAddress, auth);
            return Push(path, userIdentity, vcsProject);
        }

        public GitOperationResult GetTestConnectionResult(AuthSettings auth, string repositoryAddress, bool silentMode, IVcsProject vcsProject)
        {
            credentialsProvider.CredentialsService.SetAuth(repositoryAddress, auth);
            return TestConnectionWithRetry(repositoryAddress, silentMode, vcsProject);
        }

        public IVcsRevisions GetLocalRevisions(string fileName)
        {
            return GetRevisions(fileName, null, false);
        }

        /// <summary>The name commits are made with; empty for a file repository, which has no identity.</summary>
        public string GetAuthor(UserIdentity userIdentity)
        {
            return GetSignature(userIdentity, null)?.Name ?? string.Empty;
        }

        /// <summary>The tree of a folder at HEAD; false when HEAD has no commit or the folder is not in it.</summary>
        private bool GetFolderTree(string folder, Repository repository, out Tree tree)
        {
            tree = repository.Head.Tip?.Tree;
            var location = GetLocationInRepository(folder);
            if (tree != null && location != "." && !string.IsNullOrEmpty(location))
            {
                tree = tree[location]?.Target as Tree;
            }

            return tree != null;
        }
    }
}
