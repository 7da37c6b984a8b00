using System.Collections.Generic;
using System.Linq;
using LibGit2Sharp;

namespace Melnotro.Vcs.Git.Implementation.LibGit2
{
    public static class RepositoryExtensions
    {
        /// <summary>The remote that HEAD tracks, else "origin", else the first remote; null without remotes.</summary>
        public static Remote GetDefaultRemote(this Repository repository)
        {
            var remotes = repository.Network.Remotes;
            return remotes[repository.Head.RemoteName ?? "origin"] ?? remotes.FirstOrDefault();
        }

        /// <summary>The branch HEAD tracks, else the first remote branch.</summary>
        public static Branch GetRemoteBranch(this Repository repository)
        {
            return repository.Head.TrackedBranch ?? repository.Branches.FirstOrDefault(branch => branch.IsRemote);
        }

        /// <summary>The commits that changed a path, merge commits left out unless asked for.</summary>
        public static IEnumerable<Commit> QueryCommitsBy(this Repository repository, string relativePath, CommitFilter filter, bool includeMergeCommits)
        {
            return repository.Commits.QueryBy(relativePath, filter).Select(entry => entry.Commit)
                .Where(commit => includeMergeCommits || commit.Parents.Count() < 2);
        }

        /// <summary>The commits on remote branches, not yet in HEAD, that changed a path.</summary>
        public static IEnumerable<Commit> RemoteQueryCommitsBy(this Repository repository, string relativePath, bool includeMergeCommits)
        {
            var remoteBranches = repository.Branches.Where(branch => branch.IsRemote && branch.Tip != null).ToList();
            if (!remoteBranches.Any())
            {
                return Enumerable.Empty<Commit>();
            }

            var filter = new CommitFilter
            {
                IncludeReachableFrom = remoteBranches,
                ExcludeReachableFrom = repository.Head.Tip != null ? repository.Head : null,
                SortBy = CommitSortStrategies.Topological
            };
            return repository.QueryCommitsBy(relativePath, filter, includeMergeCommits);
        }
    }
}
