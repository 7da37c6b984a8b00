// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.Model.CADReferenceData.
namespace SelsaRix.Serializer.Model
{
    /// <summary>
    /// A file that goes with an entity (preview, CAD file, drawing...), written on demand.
    /// </summary>
    public abstract class CADReferenceData
    {
        protected CADReferenceData(string filePath, CADReferenceDataType type)
        {
            FilePath = filePath;
            Type = type;
        }

        public string Name { get; set; }

        public string FilePath { get; protected set; }

        public CADReferenceDataType Type { get; set; }

        /// <summary>
        /// The path of the file, written into the folder first when it is not on disk yet; null
        /// when it can't be made.
        /// </summary>
        public abstract string SaveIfNotExist(string folder);
    }
}
