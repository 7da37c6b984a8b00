// Stand-in for Dropbox.Api.Sharing.ListSharedLinksResult (package not served).
using System.Collections.Generic;

namespace Dropbox.Api.Sharing
{
    public class ListSharedLinksResult
    {
        public ListSharedLinksResult(IList<SharedLinkMetadata> links)
        {
            Links = links;
        }

        public IList<SharedLinkMetadata> Links { get; }
    }
}
