// Stand-in for Dropbox.Api.Files.UploadSessionStartResult (package not served).
namespace Dropbox.Api.Files
{
    public class UploadSessionStartResult
    {
        public UploadSessionStartResult(string sessionId)
        {
            SessionId = sessionId;
        }

        public string SessionId { get; }
    }
}
