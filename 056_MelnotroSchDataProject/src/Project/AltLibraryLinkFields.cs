/*
 * Field names for alternate library link records.
 */
namespace Melnotro.Sch.Data.Project.Project
{
    public static class AltLibraryLinkFields
    {
        public const string LibIdentifierKind = "LibIdentifierKind";
        public const string LibraryIdentifier = "LibraryIdentifier";
        public const string SymbolReference = "SymbolReference";
        /// <summary>
        /// The string values, with their own capitalisation such as DesignItemID and VaultGUID, are
        /// what gets matched, not the constant names.
        /// </summary>
        public const string DesignItemId = "DesignItemID";
        public const string UseLibraryName = "UseLibraryName";
        public const string SourceLibraryName = "SourceLibraryName";
        public const string UseDbTableName = "UseDBTableName";
        public const string DatabaseTableName = "DatabaseTableName";
        public const string VaultGuid = "VaultGUID";
        public const string ItemGuid = "ItemGUID";
        public const string RevisionGuid = "RevisionGUID";
        public const string Footprint = "Footprint";
        public const string IsSameFootprint = "IsSameFootprint";
    }
}
