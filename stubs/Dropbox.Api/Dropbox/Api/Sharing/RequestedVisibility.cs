// Stand-in for Dropbox.Api.Sharing.RequestedVisibility (package not served): only the public visibility is used.
namespace Dropbox.Api.Sharing
{
    public class RequestedVisibility
    {
        public RequestedVisibility AsPublic => this is Public ? this : new Public();

        public sealed class Public : RequestedVisibility
        {
        }
    }
}
