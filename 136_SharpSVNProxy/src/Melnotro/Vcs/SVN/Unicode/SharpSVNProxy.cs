/*
 * Wraps SharpSvn's SvnClient so each proxy method runs one Subversion operation and reports the
 * outcome as a bool plus a reply string, or as a status set, path list or log. Every call is
 * funnelled through Run, which turns any exception into false and its message, and each call
 * creates and disposes its own SvnClient inside that lambda. Callers hand file lists in as
 * IVcsFileNames, and ToList and ToFileNames convert them to and from plain string lists, with new
 * lists taken from the injected factory. Status calls map each SharpSvn status entry to the host's
 * TVCSStatusSet through ToStatus.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using DXP;
using Melnotro.Vcs.SVN.Unicode.Common;
using SharpSvn;

namespace Melnotro.Vcs.SVN.Unicode
{
    /// <summary>
    /// The Subversion client behind ISharpSVNProxy, over SharpSvn. Each call makes its own client, so the host's
    /// status thread and its main thread share none. SharpSvn is named only inside the calls' lambdas: where it can't
    /// load, the proxy is still created and each call answers false or null with the failure's message.
    /// </summary>
    public class SharpSVNProxy : ISharpSVNProxy
    {
        /// <summary>
        /// Supplies the empty IVcsFileNames lists that ToFileNames fills; it is used only by
        /// ToFileNames.
        /// </summary>
        private readonly ISVNVcsFileNamesFactory fileNamesFactory;

        public SharpSVNProxy(ISVNVcsFileNamesFactory fileNamesFactory)
        {
            this.fileNamesFactory = fileNamesFactory;
        }

        /// <summary>Runs one client call; an error the client throws becomes false and its message.</summary>
        private static bool Run(Func<bool> call, out string reply)
        {
            // Set before the call, so a successful call, or one that returns false without
            // throwing, leaves an empty reply.
            reply = string.Empty;
            try
            {
                // Any exception from the lambda, including one raised while SharpSvn types are
                // loaded, lands in the catch below.
                return call();
            }
            catch (Exception ex)
            {
                reply = ex.Message;
                return false;
            }
        }

        private static SvnClient NewClient(string userName = null, string password = null)
        {
            // Each operation gets a fresh client, so no client state carries over from one call to
            // the next.
            var client = new SvnClient();
            // Credentials are set only for a non-empty user name; otherwise the client keeps its
            // own default authentication.
            if (!string.IsNullOrEmpty(userName))
                client.Authentication.DefaultCredentials = new NetworkCredential(userName, password);
            return client;
        }

        /// <summary>
        /// Reads items 0 to Count-1 in order; an empty IVcsFileNames gives an empty list.
        /// </summary>
        private static List<string> ToList(IVcsFileNames fileNames) =>
            Enumerable.Range(0, fileNames.GetCount()).Select(fileNames.GetItems).ToList();

        private IVcsFileNames ToFileNames(IEnumerable<string> paths)
        {
            // Paths are added in the order they are enumerated, so positions match the input of
            // GetOldPaths and the notify order in Revert.
            var fileNames = fileNamesFactory.GetEmptyList();
            foreach (var path in paths)
                fileNames.Add(path);
            return fileNames;
        }

        /// <summary>The client's warnings (a lock that is taken or out of date), one line each.</summary>
        private static string Warnings(SvnClientArgs args) =>
            string.Join("\n", (args.Warnings ?? Enumerable.Empty<SvnException>()).Select(warning => "warning: " + warning.Message));

        /// <summary>
        /// An unversioned file has no state; an ignored one is ignored; any other is unchanged, with its local
        /// changes, conflict, newer revision on the server and own lock added.
        /// </summary>
        private static TVCSStatusSet ToStatus(SvnStatusEventArgs entry)
        {
            // An empty set is what callers get for a path Subversion doesn't track.
            var status = new TVCSStatusSet();
            // The switch has no default: any other state, such as normal, falls through to the
            // flags added after it.
            switch (entry.LocalNodeStatus)
            {
                case SvnStatus.None:
                case SvnStatus.NotVersioned:
                    return status;
                case SvnStatus.Ignored:
                    status.Add(TVCSStatus.tvcss_Ignored);
                    return status;
                case SvnStatus.Added:
                case SvnStatus.Deleted:
                case SvnStatus.Replaced:
                case SvnStatus.Modified:
                case SvnStatus.Merged:
                case SvnStatus.Missing:
                    // Marks the local change, then breaks so the common flags below are still
                    // added. For example, a modified, conflicted file becomes modified, unchanged
                    // and conflict.
                    status.Add(TVCSStatus.modified);
                    break;
            }
            status.Add(TVCSStatus.tvcss_Unchanged);
            // The server and lock flags below come from the same entry, so they are set only when
            // the status request asked for remote state.
            if (entry.Conflicted)
                status.Add(TVCSStatus.conflict);
            if (entry.IsRemoteUpdated)
                status.Add(TVCSStatus.outofdate);
            // Only a lock held by this working copy counts as checked out; a lock held elsewhere
            // is not reported here.
            if (entry.LocalLock != null)
                status.Add(TVCSStatus.tvcss_CheckedOut);
            return status;
        }

        public bool GetInfo(string path, out string uri, out string repositoryRoot, out string repositoryGuid, out string revision, out string reply)
        {
            // Filled only once GetInfo has returned inside the lambda, so on any failure all four
            // out values are null.
            string[] found = null;
            bool success = Run(() =>
            {
                using (var client = NewClient())
                {
                    client.GetInfo(SvnTarget.FromString(path), out var info);
                    // The revision is handed back as text in its decimal form.
                    found = new[] { info.Uri.AbsoluteUri, info.RepositoryRoot.AbsoluteUri, info.RepositoryIdValue, info.Revision.ToString() };
                    return true;
                }
            }, out reply);
            uri = found?[0];
            repositoryRoot = found?[1];
            repositoryGuid = found?[2];
            revision = found?[3];
            return success;
        }

        /// <summary>
        /// The client's error message is discarded, so an unversioned path and a failed lookup both
        /// give false.
        /// </summary>
        public bool IsInRepository(string path) => Run(() =>
        {
            using (var client = NewClient())
                return client.GetUriFromWorkingCopy(path) != null;
        }, out _);

        /// <summary>
        /// A malformed URL throws in the Uri constructor, which Run reports as false with that
        /// message.
        /// </summary>
        public bool CheckRepository(string userName, string password, string url, out string reply) => Run(() =>
        {
            using (var client = NewClient(userName, password))
                return client.GetInfo(new SvnUriTarget(new Uri(url)), out _);
        }, out reply);

        /// <summary>
        /// Only reorders the arguments: target is used as the URL that CheckRepository queries.
        /// </summary>
        public bool TestConnection(string target, string userName, string password, out string reply) => CheckRepository(userName, password, target, out reply);

        /// <summary>
        /// Creates a new repository in a local folder.
        /// </summary>
        public bool CreateRepository(string folder, out string reply) => Run(() =>
        {
            using (var repositoryClient = new SvnRepositoryClient())
                return repositoryClient.CreateRepository(folder);
        }, out reply);

        /// <summary>
        /// CreateParents lets a nested URL be created in one commit even when its parent folders
        /// are missing.
        /// </summary>
        public bool CreateDirectory(string url, string message, string userName, string password, out string reply) => Run(() =>
        {
            using (var client = NewClient(userName, password))
                return client.RemoteCreateDirectory(new Uri(url), new SvnCreateDirectoryArgs { LogMessage = message, CreateParents = true });
        }, out reply);

        /// <summary>
        /// Deletes the URL on the server as a commit with the given message.
        /// </summary>
        public bool RemoveDirectory(string url, string message, string userName, string password, out string reply) => Run(() =>
        {
            using (var client = NewClient(userName, password))
                return client.RemoteDelete(new Uri(url), new SvnDeleteArgs { LogMessage = message });
        }, out reply);

        /// <summary>The paths below the URL (its children, or all below it when recursive); null when it can't be listed.</summary>
        public IVcsFileNames GetList(string url, bool recursive, string userName, string password, out string reply)
        {
            // Collected outside the lambda so the paths survive the client's disposal.
            var paths = new List<string>();
            return Run(() =>
            {
                using (var client = NewClient(userName, password))
                {
                    client.GetList(SvnTarget.FromString(url), new SvnListArgs { Depth = recursive ? SvnDepth.Infinity : SvnDepth.Children }, out var entries);
                    // An entry with an empty path, the listed URL itself, is dropped, so only what
                    // lies below it is returned.
                    paths.AddRange(entries.Select(entry => entry.Path).Where(path => path.Length > 0));
                    return true;
                }
            }, out reply) ? ToFileNames(paths) : null;
        }

        /// <summary>SharpSvn's progress dialog is in SharpSvn.UI, which is not served: showDialog shows none.</summary>
        public bool Checkout(string url, string path, string userName, string password, bool showDialog, out string reply) => Run(() =>
        {
            // Checks out the head revision of the URL into the local path.
            using (var client = NewClient(userName, password))
                return client.CheckOut(new SvnUriTarget(new Uri(url)), path);
        }, out reply);

        /// <summary>Writes the file's unversioned copy into the directory.</summary>
        public bool Export(string fileName, string directory, out string reply) => Run(() =>
        {
            // Overwrite replaces a file that is already at the target, which is the directory
            // joined with the source's file name.
            using (var client = NewClient())
                return client.Export(SvnTarget.FromString(fileName), Path.Combine(directory, Path.GetFileName(fileName)), new SvnExportArgs { Overwrite = true });
        }, out reply);

        /// <summary>A folder is added without its contents.</summary>
        public bool Add(string path, bool isFolder, bool force, out string reply) => Run(() =>
        {
            // With Depth Empty, adding a folder leaves its files unversioned; a file is added with
            // infinite depth, which for a file means only the file itself.
            using (var client = NewClient())
                return client.Add(path, new SvnAddArgs { Depth = isFolder ? SvnDepth.Empty : SvnDepth.Infinity, Force = force });
        }, out reply);

        /// <summary>
        /// Force lets the client delete files that have local changes.
        /// </summary>
        public bool Delete(IVcsFileNames fileNames, out string reply) => Run(() =>
        {
            using (var client = NewClient())
                return client.Delete(ToList(fileNames), new SvnDeleteArgs { Force = true });
        }, out reply);

        /// <summary>Commits the listed files and folders only, a folder without its contents.</summary>
        public bool Commit(string workingCopy, IVcsFileNames fileNames, string comment, string userName, string password, out string reply) => Run(() =>
        {
            // With Depth Empty, a folder in the list commits only its own changes and none of its
            // contents.
            using (var client = NewClient(userName, password))
                return client.Commit(ToList(fileNames), new SvnCommitArgs { LogMessage = comment, Depth = SvnDepth.Empty });
        }, out reply);

        /// <summary>
        /// Commits everything changed in the working copy at the client's default depth.
        /// </summary>
        public bool Commit(string workingCopy, string comment, string userName, string password, out string reply) => Run(() =>
        {
            using (var client = NewClient(userName, password))
                return client.Commit(workingCopy, new SvnCommitArgs { LogMessage = comment });
        }, out reply);

        /// <summary>
        /// Updates each listed path to the head revision in one client call.
        /// </summary>
        public bool Update(IVcsFileNames fileNames, string userName, string password, out string reply) => Run(() =>
        {
            using (var client = NewClient(userName, password))
                return client.Update(ToList(fileNames));
        }, out reply);

        /// <summary>
        /// Updates the whole working copy to the head revision.
        /// </summary>
        public bool Update(string workingCopy, string userName, string password, out string reply) => Run(() =>
        {
            using (var client = NewClient(userName, password))
                return client.Update(workingCopy);
        }, out reply);

        /// <summary>The file as it stands in the working copy is taken as resolved.</summary>
        public bool Resolve(string fileName, out string reply) => Run(() =>
        {
            // SvnAccept.Working keeps the working file's current contents and clears the conflict.
            using (var client = NewClient())
                return client.Resolve(fileName, SvnAccept.Working);
        }, out reply);

        /// <summary>
        /// A working copy move: the change reaches the repository only when it is committed.
        /// </summary>
        public bool Move(string source, string destination, out string reply) => Run(() =>
        {
            using (var client = NewClient())
                return client.Move(source, destination);
        }, out reply);

        /// <summary>A lock the client refuses (taken by another, or the file out of date) comes back as a warning in reply.</summary>
        public bool Lock(IVcsFileNames fileNames, string comment, bool force, out string reply)
        {
            // Captured inside the lambda because the args object lives there.
            string warnings = string.Empty;
            bool success = Run(() =>
            {
                using (var client = NewClient())
                {
                    var args = new SvnLockArgs { Comment = comment, StealLock = force };
                    bool locked = client.Lock(ToList(fileNames), args);
                    warnings = Warnings(args);
                    // A refused lock does not make the client throw, so warnings alone count as
                    // failure.
                    return locked && warnings.Length == 0;
                }
            }, out reply);
            // On failure, reply holds the exception message, if any, followed by the warnings. For
            // example, a lock taken by another user gives an empty message and one warning line.
            reply = success ? string.Empty : reply + warnings;
            return success;
        }

        public bool Unlock(IVcsFileNames fileNames, bool force, out string reply)
        {
            string warnings = string.Empty;
            bool success = Run(() =>
            {
                using (var client = NewClient())
                {
                    // BreakLock lets force release a lock that another user holds.
                    var args = new SvnUnlockArgs { BreakLock = force };
                    bool unlocked = client.Unlock(ToList(fileNames), args);
                    warnings = Warnings(args);
                    // Unlike Lock, warnings don't turn the result to false.
                    return unlocked;
                }
            }, out reply);
            // Warnings are appended to the reply even when the unlock succeeded.
            reply += warnings;
            return success;
        }

        public bool GetLog(Uri url, string userName, string password, out Collection<LogItem> logItems, out string reply)
        {
            // Items are collected in the order the client returns them.
            var items = new Collection<LogItem>();
            bool success = Run(() =>
            {
                using (var client = NewClient(userName, password))
                {
                    client.GetLog(url, out var entries);
                    foreach (var entry in entries)
                        items.Add(new LogItem { Revision = entry.Revision, Author = entry.Author, Message = entry.LogMessage, Time = entry.Time });
                    return true;
                }
            }, out reply);
            // On failure logItems is null rather than empty.
            logItems = success ? items : null;
            return success;
        }

        /// <summary>The file's state; remote asks the server whether a newer revision exists. No state when it can't be read.</summary>
        public TVCSStatusSet GetStatus(string fileName, string userName, string password, bool remote)
        {
            // Stays empty when the call throws, so a failed read looks like an unversioned file.
            var status = new TVCSStatusSet();
            Run(() =>
            {
                using (var client = NewClient(userName, password))
                {
                    // RetrieveAllEntries yields an entry even for an unchanged file, and Depth
                    // Empty limits the result to that one file.
                    client.GetStatus(fileName, new SvnStatusArgs { Depth = SvnDepth.Empty, RetrieveAllEntries = true, RetrieveRemoteStatus = remote }, out var entries);
                    if (entries.Count > 0)
                        status = ToStatus(entries[0]);
                    return true;
                }
            }, out _);
            return status;
        }

        /// <summary>Reads the state of every file in the file's folder in one call, reports each to the host's status thread, and returns the file's.</summary>
        public TVCSStatusSet GetStatusWithPrefetch(IVcsBackgroundThread thread, IVcsProject vcsProject, string fileName, string userName, string password)
        {
            var result = new TVCSStatusSet();
            // Made absolute so it can be compared with the entries' full paths even when fileName
            // was relative.
            string fullPath = Path.GetFullPath(fileName);
            Run(() =>
            {
                using (var client = NewClient(userName, password))
                {
                    // Children depth lists the folder itself and its files but not deeper
                    // subfolders; remote status is always fetched here.
                    client.GetStatus(Path.GetDirectoryName(fullPath), new SvnStatusArgs { Depth = SvnDepth.Children, RetrieveAllEntries = true, RetrieveRemoteStatus = true }, out var entries);
                    foreach (var entry in entries)
                    {
                        var status = ToStatus(entry);
                        // Every entry is reported, not only the one asked for, so later status
                        // calls in that folder can use what was already reported.
                        IVcsBackgroundThreadHelper.ReportStatus(thread, vcsProject, entry.FullPath, status);
                        // The comparison ignores case. If the file isn't among the entries, the
                        // result stays empty.
                        if (string.Equals(entry.FullPath, fullPath, StringComparison.OrdinalIgnoreCase))
                            result = status;
                    }
                    return true;
                }
            }, out _);
            return result;
        }

        /// <summary>The file's state as words: its local state, its state on the server, and who holds its lock.</summary>
        public string[] GetStatusString(string fileName, string userName, string password)
        {
            // Stays empty when the call fails.
            var lines = new List<string>();
            Run(() =>
            {
                using (var client = NewClient(userName, password))
                {
                    client.GetStatus(fileName, new SvnStatusArgs { Depth = SvnDepth.Empty, RetrieveAllEntries = true, RetrieveRemoteStatus = true }, out var entries);
                    foreach (var entry in entries)
                    {
                        lines.Add(entry.LocalNodeStatus.ToString());
                        // Asks the server, so this line costs a round trip.
                        lines.Add(entry.IsRemoteUpdated ? "Newer revision " + entry.RemoteUpdateRevision : "Up to date");
                        // A lock on the server is shown in preference to one held only in this
                        // working copy.
                        if (entry.RemoteLock != null || entry.LocalLock != null)
                            lines.Add("Locked by " + (entry.RemoteLock ?? entry.LocalLock).Owner);
                    }
                    return true;
                }
            }, out _);
            return lines.ToArray();
        }

        /// <summary>Writes the item (a URL, or a working copy path) as it was at the revision into revisionFileName.</summary>
        public bool ExtractRevision(string repositoryItemPath, int revision, string revisionFileName) => Run(() =>
        {
            // File.Create creates the target file or empties an existing one before any read, so a
            // failed read leaves it empty.
            using (var client = NewClient())
            using (var stream = File.Create(revisionFileName))
            {
                // A path such as C:\wc\a.txt parses as an absolute file URI, so IsFile sends it to
                // a path target; an http or svn URL becomes a URI target, and a relative path
                // fails TryCreate and also becomes a path target.
                SvnTarget target = Uri.TryCreate(repositoryItemPath, UriKind.Absolute, out var url) && !url.IsFile
                    ? new SvnUriTarget(url, revision)
                    : (SvnTarget)new SvnPathTarget(repositoryItemPath, revision);
                return client.Write(target, stream);
            }
        }, out _);

        /// <summary>
        /// Runs Subversion's cleanup on the folder.
        /// </summary>
        public bool CleanUp(string folder, out string reply) => Run(() =>
        {
            using (var client = NewClient())
                return client.CleanUp(folder);
        }, out reply);

        /// <summary>revertedFiles lists the files the client reverted.</summary>
        public bool Revert(IVcsFileNames fileNames, out IVcsFileNames revertedFiles, out string reply)
        {
            // Filled from the client's notifications while it reverts.
            var reverted = new List<string>();
            bool success = Run(() =>
            {
                using (var client = NewClient())
                {
                    var args = new SvnRevertArgs();
                    args.Notify += (sender, e) =>
                    {
                        // Only revert notifications count, so a listed file that had nothing to
                        // revert is left out.
                        if (e.Action == SvnNotifyAction.Revert)
                            reverted.Add(e.FullPath);
                    };
                    return client.Revert(ToList(fileNames), args);
                }
            }, out reply);
            // Built whether or not the call succeeded, so after a failure it holds whatever was
            // reverted before the error.
            revertedFiles = ToFileNames(reverted);
            return success;
        }

        /// <summary>Brings the working copy to the head revision, then merges the changes since the revision back out of it.</summary>
        public bool RevertToRevision(string workingCopy, string url, int revision, out string reply) => Run(() =>
        {
            // Update runs first; if it fails, the merge is skipped.
            using (var client = NewClient())
                return client.Update(workingCopy)
                    && client.Merge(workingCopy, new SvnUriTarget(new Uri(url)), new SvnRevisionRange(SvnRevision.Head, new SvnRevision(revision)));
        }, out reply);

        /// <summary>The path the file was moved from in the working copy; its own path when it wasn't moved.</summary>
        public string GetOldPath(string path)
        {
            // Stays null when the call fails or the file was not moved, and null falls back to the
            // path itself.
            string movedFrom = null;
            Run(() =>
            {
                using (var client = NewClient())
                {
                    // A local-only status of just this path; MovedFrom is set on the destination
                    // of a working copy move.
                    client.GetStatus(path, new SvnStatusArgs { Depth = SvnDepth.Empty }, out var entries);
                    movedFrom = entries.Select(entry => entry.MovedFrom).FirstOrDefault(from => !string.IsNullOrEmpty(from));
                    return true;
                }
            }, out _);
            return movedFrom ?? path;
        }

        /// <summary>
        /// Runs one status call per file, so the time taken grows with the length of the list.
        /// </summary>
        public IVcsFileNames GetOldPaths(IVcsFileNames fileNames) => ToFileNames(ToList(fileNames).Select(GetOldPath));
    }
}
