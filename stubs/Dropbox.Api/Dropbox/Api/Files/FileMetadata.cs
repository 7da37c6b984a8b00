// Stand-in for Dropbox.Api.Files.FileMetadata (package not served).
namespace Dropbox.Api.Files
{
    public class FileMetadata
    {
        public FileMetadata(string pathDisplay, ulong size)
        {
            PathDisplay = pathDisplay;
            Size = size;
        }

        public string PathDisplay { get; }

        public ulong Size { get; }
    }
}
