// Stand-in for Dropbox.Api.Files.UploadSessionCursor (package not served).
namespace Dropbox.Api.Files
{
    public class UploadSessionCursor
    {
        public UploadSessionCursor(string sessionId, ulong offset)
        {
            SessionId = sessionId;
            Offset = offset;
        }

        public string SessionId { get; }

        public ulong Offset { get; }
    }
}
