// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.Model.CADFileReference.
using System.IO;

namespace SelsaRix.Serializer.Model
{
    /// <summary>
    /// A reference file that a subclass creates when it is asked for; Temporary ones are deleted
    /// once they are uploaded.
    /// </summary>
    public class CADFileReference : CADReferenceData
    {
        public CADFileReference(string filePath, CADReferenceDataType type, bool temporary)
            : base(filePath, type)
        {
            Temporary = temporary;
            Name = filePath == null ? null : Path.GetFileName(filePath);
        }

        public bool Temporary { get; }

        public override string SaveIfNotExist(string folder)
        {
            if (!string.IsNullOrEmpty(FilePath) && File.Exists(FilePath))
                return FilePath;
            Directory.CreateDirectory(folder);
            FilePath = CreateFileInternaly(Path.Combine(folder, Name));
            return FilePath;
        }

        /// <summary>
        /// Writes the file at the path and returns where it is, or null.
        /// </summary>
        protected virtual string CreateFileInternaly(string filePath)
        {
            return File.Exists(filePath) ? filePath : null;
        }
    }
}
