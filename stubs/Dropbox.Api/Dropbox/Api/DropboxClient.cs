// Stand-in for Dropbox.Api.DropboxClient (package not served): its routes keep files and shared links in memory.
using System;
using Dropbox.Api.Files;
using Dropbox.Api.Sharing;

namespace Dropbox.Api
{
    public class DropboxClient : IDisposable
    {
        public DropboxClient(string oauth2AccessToken)
        {
            if (string.IsNullOrEmpty(oauth2AccessToken))
                throw new ArgumentNullException(nameof(oauth2AccessToken));
            var store = DropboxStore.ForAccount(oauth2AccessToken);
            Files = new FilesUserRoutes(store);
            Sharing = new SharingUserRoutes(store);
        }

        public FilesUserRoutes Files { get; }

        public SharingUserRoutes Sharing { get; }

        public void Dispose()
        {
        }
    }
}
