// Stand-in for Dropbox.Api.Sharing.SharedLinkMetadata (package not served).
namespace Dropbox.Api.Sharing
{
    public class SharedLinkMetadata
    {
        public SharedLinkMetadata(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }
}
