// Stand-in for Dropbox.Api.Files.CommitInfo (package not served).
namespace Dropbox.Api.Files
{
    /// <summary>
    /// Holds the destination path and write mode that an upload commits with.
    /// </summary>
    public class CommitInfo
    {
        public CommitInfo(string path, WriteMode mode)
        {
            Path = path;
            Mode = mode;
        }

        public string Path { get; }

        public WriteMode Mode { get; }
    }
}
