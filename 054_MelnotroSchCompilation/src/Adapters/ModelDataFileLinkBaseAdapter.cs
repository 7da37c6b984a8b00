using RT_Library;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A data file link of a model implementation (the file and entity a simulation or footprint
    /// model comes from), read and written through the DDM.
    /// </summary>
    public abstract class ModelDataFileLinkBaseAdapter
    {
        public abstract string GetDatafileLocation();

        public abstract string GetDatafileEntity();

        public abstract string GetDatafileKind();

        public abstract void SetDatafileLocation(string value);

        public abstract void SetDatafileEntity(string value);

        public abstract void SetDatafileKind(string value);

        public abstract TLibIdentifierKind GetDatafileLibIdentifierKind();

        public abstract string GetDatafileLibraryIdentifier();
    }
}
