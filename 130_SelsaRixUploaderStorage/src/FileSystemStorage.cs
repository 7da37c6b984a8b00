using System.Collections.Generic;

namespace SelsaRix.UploaderStorage
{
    /// <summary>
    /// Files such as thumbnails that are not sent to a cloud: the file stays on the local file
    /// system, its path is its id, and it has no web link.
    /// </summary>
    public class FileSystemStorage : IStorage
    {
        public EStorageType Type { get { return EStorageType.FileSystem; } }

        public string Upload(IStorageFile sFile, string projectName)
        {
            return sFile.FilePath;
        }

        public string Share(IStorageFile sFile)
        {
            return null;
        }

        public void SetReferences(IEnumerable<IStorageFile> references)
        {
        }

        public void Dispose()
        {
        }
    }
}
