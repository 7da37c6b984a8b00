using RT_Library;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A data file link added through the DDM (DM_SetDatafileCount) that has no schematic link
    /// object behind it: it keeps the values set on it.
    /// </summary>
    public class ModelDataFileLinkStaticAdapter : ModelDataFileLinkBaseAdapter
    {
        private string location = string.Empty;
        private string entity = string.Empty;
        private string kind = string.Empty;

        public override string GetDatafileLocation() => location;

        public override string GetDatafileEntity() => entity;

        public override string GetDatafileKind() => kind;

        public override void SetDatafileLocation(string value) => location = value ?? string.Empty;

        public override void SetDatafileEntity(string value) => entity = value ?? string.Empty;

        public override void SetDatafileKind(string value) => kind = value ?? string.Empty;

        public override TLibIdentifierKind GetDatafileLibIdentifierKind() => TLibIdentifierKind.eLibIdentifierKindUnknown;

        public override string GetDatafileLibraryIdentifier() => string.Empty;
    }
}
