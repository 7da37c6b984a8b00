using RT_Library;

namespace Melnotro.Sch.Data.Project.Project
{
    /// <summary>
    /// Where the alternate part of a variation comes from: a library, by identifier and design item,
    /// or a vault item revision.
    /// </summary>
    public class AlternateLibraryLink
    {
        public AlternateLibraryLink(TLibIdentifierKind libIdentifierKind, string libraryIdentifier, string symbolReference, string designItemId,
            bool useLibraryName, string sourceLibraryName, bool useDbTableName, string databaseTableName,
            string vaultGuid, string itemGuid, string revisionGuid, string footprint, bool isSameFootprint)
        {
            LibIdentifierKind = libIdentifierKind;
            LibraryIdentifier = libraryIdentifier;
            SymbolReference = symbolReference;
            DesignItemId = designItemId;
            UseLibraryName = useLibraryName;
            SourceLibraryName = sourceLibraryName;
            UseDbTableName = useDbTableName;
            DatabaseTableName = databaseTableName;
            VaultGuid = vaultGuid;
            ItemGuid = itemGuid;
            RevisionGuid = revisionGuid;
            Footprint = footprint;
            IsSameFootprint = isSameFootprint;
        }

        /// <summary>
        /// A copy of the given link.
        /// </summary>
        public AlternateLibraryLink(AlternateLibraryLink link)
            : this(link.LibIdentifierKind, link.LibraryIdentifier, link.SymbolReference, link.DesignItemId, link.UseLibraryName,
                link.SourceLibraryName, link.UseDbTableName, link.DatabaseTableName, link.VaultGuid, link.ItemGuid, link.RevisionGuid,
                link.Footprint, link.IsSameFootprint)
        {
        }

        public TLibIdentifierKind LibIdentifierKind { get; }
        public string LibraryIdentifier { get; }
        public string SymbolReference { get; }
        public string DesignItemId { get; }
        public bool UseLibraryName { get; }
        public string SourceLibraryName { get; }
        public bool UseDbTableName { get; }
        public string DatabaseTableName { get; }
        public string VaultGuid { get; }
        public string ItemGuid { get; }
        public string RevisionGuid { get; }
        public string Footprint { get; }
        public bool IsSameFootprint { get; }

        /// <summary>
        /// A link names a design item, and the library or the vault item that holds it.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(DesignItemId)
                   && (!string.IsNullOrEmpty(LibraryIdentifier) || !string.IsNullOrEmpty(ItemGuid));
        }

        /// <summary>
        /// The alternate part keeps the original footprint when the link says so, names no
        /// footprint, or names the same one (ignoring case).
        /// </summary>
        public bool HasSameOrCompatibleFootprint(string originalFootprint)
        {
            return IsSameFootprint || string.IsNullOrEmpty(Footprint)
                   || string.Equals(Footprint, originalFootprint, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
