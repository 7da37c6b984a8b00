// Stand-in for the Dropbox service behind Dropbox.Api (not served): one account's files, upload sessions and shared links.
using System.Collections.Concurrent;
using System.IO;

namespace Dropbox.Api
{
    public class DropboxStore
    {
        private static readonly ConcurrentDictionary<string, DropboxStore> Accounts = new ConcurrentDictionary<string, DropboxStore>();

        public static DropboxStore ForAccount(string token) => Accounts.GetOrAdd(token, _ => new DropboxStore());

        /// <summary>
        /// File contents by path, compared without case as Dropbox does.
        /// </summary>
        public ConcurrentDictionary<string, byte[]> Files { get; } = new ConcurrentDictionary<string, byte[]>(System.StringComparer.OrdinalIgnoreCase);

        public ConcurrentDictionary<string, MemoryStream> Sessions { get; } = new ConcurrentDictionary<string, MemoryStream>();

        public ConcurrentDictionary<string, string> Links { get; } = new ConcurrentDictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
    }
}
