/*
 * Lists the revisions that touch one file of a repository as RevisionInfo items, newest first. A
 * static helper finds the first commit in a sequence whose copy of the file differs from its first
 * parent's. Each enumeration reruns the whole query. Local commits are gathered first and marked
 * checked out. Remote commits not already seen are then added unmarked, and the result is sorted
 * by author date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibGit2Sharp;

namespace Melnotro.Vcs.Git.Implementation.LibGit2
{
    public class FileHistory : IEnumerable<RevisionInfo>
    {
        private readonly Repository repository;
        private readonly string relativePath;
        private readonly bool includeMergeCommits;

        public FileHistory(Repository repository, string relativePath, bool includeMergeCommits = true)
        {
            this.repository = repository;
            this.relativePath = relativePath;
            this.includeMergeCommits = includeMergeCommits;
        }

        /// <summary>
        /// A root commit that has the file counts as a change, because the parent side is null. A
        /// commit that lacks the file on both sides does not count.
        /// </summary>
        private static Commit FindFirstCommitInSequence(IEnumerable<Commit> commits, string relativePath)
        {
            if (commits == null) return null;
            return commits.FirstOrDefault(c =>
            {
                var sha = c.Tree[relativePath]?.Target?.Sha;
                var sha2 = c.Parents?.FirstOrDefault()?[relativePath]?.Target?.Sha;
                return sha != sha2;
            });
        }

        public static RevisionInfo FindFirstRevisionInSequence(IEnumerable<Commit> commits, string relativePath, bool checkedOut)
        {
            var firstCommitPatch = FindFirstCommitInSequence(commits, relativePath);
            return firstCommitPatch != null ? CreateRevisionInfo(firstCommitPatch, checkedOut) : null;
        }

        private static RevisionInfo CreateRevisionInfo(Commit commit, bool checkedOut)
        {
            // Falls back to the author email when the name is null or empty; the date is the
            // author time in the local time zone.
            return new RevisionInfo(commit.Sha,
                !string.IsNullOrEmpty(commit.Author.Name) ? commit.Author.Name : commit.Author.Email,
                commit.Message, commit.Author.When.LocalDateTime, checkedOut);
        }

        public IEnumerator<RevisionInfo> GetEnumerator()
        {
            return GetFileHistory().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<RevisionInfo> GetFileHistory()
        {
            var history = new Dictionary<ObjectId, RevisionInfo>();

            // A null target means the path is not in the HEAD tree, so the per-path commit query
            // is skipped.
            var file = repository.Head[relativePath]?.Target;
            var commitFilter = new CommitFilter { SortBy = CommitSortStrategies.Topological };
            if (file != null)
            {
                foreach (var commit in repository.QueryCommitsBy(relativePath, commitFilter, includeMergeCommits))
                {
                    // Skips commits the query yields more than once, since Dictionary.Add throws
                    // on a repeated key.
                    if (history.ContainsKey(commit.Id)) continue;
                    history.Add(commit.Id, CreateRevisionInfo(commit, true));
                }
            }
            else
            {
                FileStatus status = FileStatus.Nonexistent;
                if (!string.IsNullOrEmpty(relativePath))
                {
                    try
                    {
                        status = repository.RetrieveStatus(relativePath);
                    }
                    catch (AmbiguousSpecificationException)
                    {
                        // An ambiguous path is treated like a missing file.
                        status = FileStatus.Nonexistent;
                    }
                }

                // Here the path is absent from HEAD, and an empty path keeps Nonexistent. Unless
                // the file is newly added in the index or working tree, every commit from HEAD is
                // listed instead of a per-path history.
                if (!status.HasFlag(FileStatus.NewInIndex) && !status.HasFlag(FileStatus.NewInWorkdir))
                {
                    foreach (var commit in repository.Commits.QueryBy(commitFilter))
                    {
                        history.Add(commit.Id, CreateRevisionInfo(commit, true));
                    }
                }
            }

            if (!string.IsNullOrEmpty(relativePath))
            {
                // Commits already found locally keep their checked-out entry; only unseen remote
                // commits are added, with CheckedOut false.
                foreach (var commit in repository.RemoteQueryCommitsBy(relativePath, includeMergeCommits))
                {
                    if (history.ContainsKey(commit.Id)) continue;
                    history.Add(commit.Id, CreateRevisionInfo(commit, false));
                }
            }

            // Order comes only from this sort, because Dictionary values have no defined order.
            return history.Values.OrderByDescending(h => h.DateTime);
        }
    }
}
