/*
 * Opens a git repository at a path and offers file listing, per-commit change history for chosen
 * files, checkout, move, stage and commit. It also holds the small data classes these return. The
 * wrapper owns the Repository and releases it on Dispose. GetFiles walks the HEAD tree into
 * FileObject values. These can be passed to GetFilesHistory, which returns one FilesPatch per
 * commit holding the FilePatch entries for those files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibGit2Sharp;

namespace Melnotro.Vcs.Git.Implementation.LibGit2
{
    public class RepositoryWrapper : IDisposable
    {
        private readonly string repositoryPath;
        private readonly Repository repository;

        public RepositoryWrapper(string repositoryPath)
        {
            this.repositoryPath = repositoryPath;
            repository = new Repository(repositoryPath);
        }

        public void Dispose()
        {
            repository?.Dispose();
        }

        /// <summary>
        /// Blob entries yield their repository-relative path and tree entries recurse. Other kinds,
        /// such as submodule links, yield nothing.
        /// </summary>
        private IEnumerable<FileObject> GetFiles(TreeEntry entry)
        {
            if (entry.TargetType == TreeEntryTargetType.Blob)
            {
                yield return new FileObject(entry.Path);
            } else if (entry.TargetType == TreeEntryTargetType.Tree)
            {
                foreach (var file in GetFiles((Tree) entry.Target))
                {
                    yield return file;
                }
            }
        }

        private IEnumerable<FileObject> GetFiles(Tree tree)
        {
            foreach (var entry in tree)
            {
                foreach (var file in GetFiles(entry))
                {
                    yield return file;
                }
            }
        }

        public IEnumerable<FileObject> GetFiles()
        {
            return GetFiles(repository.Head.Tip.Tree);
        }

        public IEnumerable<FilesPatch> GetFilesHistory(IEnumerable<FileObject> files)
        {
            // Keys compare case-insensitively, so two files differing only in case make
            // ToDictionary throw.
            var fileSet = files.ToDictionary(f => f.RelativePath, StringComparer.OrdinalIgnoreCase);

            var patches = new List<FilesPatch>();

            // Topological plus Reverse yields oldest first. The loop walks it backward, newest to
            // oldest, so a rename is seen before the older commits that used the old name.
            var commitFilter = new CommitFilter { SortBy = CommitSortStrategies.Topological | CommitSortStrategies.Reverse };
            var commits = repository.Commits.QueryBy(commitFilter).ToArray();

            for (var i = commits.Length - 1; i >= 0; i--)
            {
                var commit = commits[i];
                // The neighbour in this order serves as the diff base. The oldest commit gets null
                // and is compared with an empty tree, so all its files show as added.
                var prevCommit = i > 0 ? commits[i - 1] : null;
                var p = new FilesPatch(commit);

                patches.Add(p);

                using (var treeChanges = repository.Diff.Compare<Patch>(prevCommit?.Tree, commit.Tree))
                {
                    foreach (var entryChanges in treeChanges)
                    {
                        if (fileSet.TryGetValue(entryChanges.Path, out var file))
                        {
                            p.AddFilePatch(new FilePatch(file, entryChanges.Status)
                            {
                                OldPath = entryChanges.OldPath,
                                NewPath = entryChanges.Path
                            });

                            // Rekeys the file under its old path so older commits still match it.
                            // For example, after seeing a.txt renamed from b.txt, an older commit
                            // that adds b.txt is matched. Add throws if the old path is already a
                            // key.
                            if (entryChanges.Status == ChangeKind.Renamed)
                            {
                                fileSet.Remove(entryChanges.Path);
                                fileSet.Add(entryChanges.OldPath, file);
                            }
                        }
                    }
                }
            }

            // Patches were collected newest first; reversing returns them oldest first, including
            // commits with no matching file.
            return patches.Reverse<FilesPatch>();
        }

        public void SwitchTo(Commit commit)
        {
            // Checking out a commit detaches HEAD; the HEAD reference is then pointed at the
            // commit's sha.
            Commands.Checkout(repository, commit);
            repository.Refs.UpdateTarget(repository.Refs.Head, commit.Id.Sha);
        }

        public void Rename(string path, string newPath)
        {
            Commands.Move(repository, path, newPath);
        }

        public void Stage(string path)
        {
            Commands.Stage(repository, path);
        }

        public void Commit(string message, Signature author, Signature committer)
        {
            repository.Commit(message, author, committer);
        }

        public string GetAbsoluteFilePath(string relativePath)
        {
            // Converts alternate separators to the platform one before combining. On Windows,
            // "src/a.cs" becomes the repository path plus "src\a.cs".
            return System.IO.Path.Combine(repositoryPath, relativePath.Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar));
        }
    }

    [System.Diagnostics.DebuggerDisplay("{RelativePath}")]
    public class FileObject
    {
        public FileObject(string relativePath)
        {
            RelativePath = relativePath;
        }

        public string RelativePath { get; }
    }

    [System.Diagnostics.DebuggerDisplay("{File} ({OldPath}) {ChangeKind}")]
    public class FilePatch
    {
        public FilePatch(FileObject file, ChangeKind changeKind)
        {
            File = file;
            ChangeKind = changeKind;
        }

        public FileObject File { get; }

        public ChangeKind ChangeKind { get; }

        public string OldPath { get; set; }

        public string NewPath { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{Commit}")]
    public class FilesPatch
    {
        private List<FilePatch> filePatches;

        public FilesPatch(Commit commit)
        {
            Commit = commit;
        }

        public Commit Commit { get; }

        /// <summary>
        /// Yields an empty sequence until the first AddFilePatch creates the list.
        /// </summary>
        public IEnumerable<FilePatch> FilePatches => filePatches ?? Enumerable.Empty<FilePatch>();

        public void AddFilePatch(FilePatch filePatch)
        {
            if (filePatches == null)
            {
                filePatches = new List<FilePatch>();
            }

            filePatches.Add(filePatch);
        }
    }

    public class RevisionInfo
    {
        public RevisionInfo(string revision, string userName, string comment, DateTime dateTime, bool checkedOut)
        {
            Revision = revision;
            UserName = userName;
            Comment = comment;
            DateTime = dateTime;
            CheckedOut = checkedOut;
        }

        public string Revision { get;  }

        public string UserName { get;  }

        public string Comment { get;  }

        public DateTime DateTime { get;  }

        public bool CheckedOut { get; }
    }
}
