using RT_Library;

namespace Melnotro.Sch.Data.Project.Project
{
    /// <summary>
    /// Where the alternate part of a variation comes from: a library, by identifier and design item,
    /// or a vault item revision.
    /// </summary>
    public class AlternateLibraryLink
    {
        public AlternateLibraryLink(TLibIdentifierKind lIB_IDENTIFIER_KIND, string libraryIdentifier, string symbolReference, string designItemId,
            bool useLibraryName, string sourceLibraryName, bool useDBTableName, string databaseTableName,
            string vaultGuid, string itemGuid, string revisionGuid, string footprintModel, bool sameFootprintForAlt)
        {
            LibIdentifierKind = lIB_IDENTIFIER_KIND;
            LibraryIdentifier = libraryIdentifier;
            SymbolReference = symbolReference;
            DesignItemId = designItemId;
            UseLibraryName = useLibraryName;
            SourceLibraryName = sourceLibraryName;
            UseDbTableName = useDBTableName;
            DatabaseTableName = databaseTableName;
            VaultGuid = vaultGuid;
            ItemGuid = itemGuid;
            RevisionGuid = revisionGuid;
            Footprint = footprintModel;
            IsSameFootprint = sameFootprintForAlt;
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

        public TLibIdentifierKind LibIdentifierKind { get; private set; }
        public string LibraryIdentifier { get; private set; }
        public string SymbolReference { get; }
        public string DesignItemId { get; }
        public bool UseLibraryName { get; }
        public string SourceLibraryName { get; }
        public bool UseDbTableName { get; }
        public string DatabaseTableName { get; }
        public string VaultGuid { get; }
        public string ItemGuid { get; }
        public string RevisionGuid { get; }
        public string Footprint { get; private set; }
        public bool IsSameFootprint { get; }

        /// <summary>
        /// Points the link at the library file its component was copied from.
        /// </summary>
        public void UpdateLibraryData(string libraryPath)
        {
            LibIdentifierKind = TLibIdentifierKind.eLibIdentifierKindPath;
            LibraryIdentifier = libraryPath;
        }

        public void UpdateFootprintData(string footprint)
        {
            Footprint = footprint;
        }

        /// <summary>
        /// A link to a vault item names the item; a library link names a library instead.
        /// </summary>
        public bool IsLinkedToVault() => !string.IsNullOrEmpty(ItemGuid);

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
