/*
 * Contract that each Subversion proxy assembly implements, plus the small data types its calls
 * exchange. Server calls take the user name and password on every call, so no sign-in is kept
 * between calls through this interface. Log entries come back as LogItem objects, and the two
 * HashSet types hold run flags and errors with duplicates collapsed.
 */
using System;
using System.Collections.ObjectModel;
using DXP;

namespace Melnotro.Vcs.SVN.Unicode
{
    /// <summary>
    /// One Subversion client library version, wrapped in its own proxy assembly; every call answers
    /// false or null on failure and gives the client's message in reply.
    /// </summary>
    public interface ISharpSVNProxy
    {
        /// <summary>
        /// On success the out values give the item's address, repository root, repository id and
        /// revision, all as strings.
        /// </summary>
        bool GetInfo(string path, out string uri, out string repositoryRoot, out string repositoryGuid, out string revision, out string reply);
        bool IsInRepository(string path);
        bool CheckRepository(string userName, string password, string url, out string reply);
        bool TestConnection(string target, string userName, string password, out string reply);
        bool CreateRepository(string folder, out string reply);
        bool CreateDirectory(string url, string message, string userName, string password, out string reply);
        bool RemoveDirectory(string url, string message, string userName, string password, out string reply);
        IVcsFileNames GetList(string url, bool recursive, string userName, string password, out string reply);
        bool Checkout(string url, string path, string userName, string password, bool showDialog, out string reply);
        bool Export(string fileName, string directory, out string reply);
        bool Add(string path, bool isFolder, bool force, out string reply);
        bool Delete(IVcsFileNames fileNames, out string reply);
        /// <summary>
        /// This overload commits the listed files; the next one commits the whole working copy.
        /// </summary>
        bool Commit(string workingCopy, IVcsFileNames fileNames, string comment, string userName, string password, out string reply);
        bool Commit(string workingCopy, string comment, string userName, string password, out string reply);
        /// <summary>
        /// This overload updates the listed files; the next one updates the whole working copy.
        /// </summary>
        bool Update(IVcsFileNames fileNames, string userName, string password, out string reply);
        bool Update(string workingCopy, string userName, string password, out string reply);
        bool Resolve(string fileName, out string reply);
        bool Move(string source, string destination, out string reply);
        bool Lock(IVcsFileNames fileNames, string comment, bool force, out string reply);
        bool Unlock(IVcsFileNames fileNames, bool force, out string reply);
        /// <summary>
        /// The log is read from a Uri rather than a path, and its entries come back through
        /// logItems.
        /// </summary>
        bool GetLog(Uri url, string userName, string password, out Collection<LogItem> logItems, out string reply);
        TVCSStatusSet GetStatus(string fileName, string userName, string password, bool remote);
        TVCSStatusSet GetStatusWithPrefetch(IVcsBackgroundThread thread, IVcsProject vcsProject, string fileName, string userName, string password);
        string[] GetStatusString(string fileName, string userName, string password);
        /// <summary>
        /// Takes revision as an int and writes that revision of the item to revisionFileName, with
        /// no reply text.
        /// </summary>
        bool ExtractRevision(string repositoryItemPath, int revision, string revisionFileName);
        bool CleanUp(string folder, out string reply);
        /// <summary>
        /// The reverted files come back in revertedFiles besides the reply.
        /// </summary>
        bool Revert(IVcsFileNames fileNames, out IVcsFileNames revertedFiles, out string reply);
        bool RevertToRevision(string workingCopy, string url, int revision, out string reply);
        string GetOldPath(string path);
        IVcsFileNames GetOldPaths(IVcsFileNames fileNames);
    }

    /// <summary>One revision of a repository log.</summary>
    public class LogItem
    {
        /// <summary>
        /// Held as a long, while ExtractRevision and RevertToRevision take an int revision.
        /// </summary>
        public long Revision { get; set; }

        public string Author { get; set; }

        public string Message { get; set; }

        public DateTime Time { get; set; }
    }

    public enum AddedFileReturn
    {
        afrFailed,
        afrSuccess
    }

    public class CreateRepositorySettings
    {
        public string Folder { get; set; }

        public bool TypeIsBDB { get; set; }
    }

    /// <summary>
    /// A set, so adding the same flag twice keeps one copy.
    /// </summary>
    public class SvnRunFlags : System.Collections.Generic.HashSet<SvnRunFlag>
    {
    }

    /// <summary>
    /// A set, so adding the same error twice keeps one copy.
    /// </summary>
    public class ErrorSet : System.Collections.Generic.HashSet<SVNError>
    {
    }
}
