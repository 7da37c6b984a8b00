// Stand-in for Dropbox.Api.Sharing.SharedLinkSettings (package not served).
namespace Dropbox.Api.Sharing
{
    public class SharedLinkSettings
    {
        public SharedLinkSettings(RequestedVisibility requestedVisibility)
        {
            RequestedVisibility = requestedVisibility;
        }

        public RequestedVisibility RequestedVisibility { get; }
    }
}
