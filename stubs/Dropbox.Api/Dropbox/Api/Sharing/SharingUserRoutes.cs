// Stand-in for Dropbox.Api's sharing routes (package not served): shared links of the files in DropboxStore.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dropbox.Api.Sharing
{
    public class SharingUserRoutes
    {
        private readonly DropboxStore _store;

        public SharingUserRoutes(DropboxStore store)
        {
            _store = store;
        }

        public Task<ListSharedLinksResult> ListSharedLinksAsync(string path, string cursor, bool directOnly)
        {
            var links = new List<SharedLinkMetadata>();
            if (path != null && _store.Links.TryGetValue(path, out var url))
                links.Add(new SharedLinkMetadata(url));
            return Task.FromResult(new ListSharedLinksResult(links));
        }

        public Task<SharedLinkMetadata> CreateSharedLinkWithSettingsAsync(string path, SharedLinkSettings settings)
        {
            if (!_store.Files.ContainsKey(path))
                throw new InvalidOperationException($"path/not_found: '{path}'");
            // When the path already has a link, this stub returns it again and ignores the
            // settings. Dropbox instead fails with shared_link_already_exists.
            var url = _store.Links.GetOrAdd(path, p => "dropbox://shared" + Uri.EscapeUriString(p));
            return Task.FromResult(new SharedLinkMetadata(url));
        }
    }
}
