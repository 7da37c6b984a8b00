/*
 * Holds how one design item from one library may be updated: the library key, the item id, a
 * symbol reference and two flags, all fixed at construction.
 */
namespace Melnotro.Sch.Data.Project.Project
{
    public struct LibraryUpdateOption
    {
        public FullLibraryIdentifier FullLibraryIdentifier { get; }

        public string DesignItemId { get; }

        public string SymbolReference { get; }

        public bool IsUpdatable { get; }

        public bool IsDeviceSheet { get; }

        public LibraryUpdateOption(FullLibraryIdentifier fullLibraryIdentifier, string designItemId, string symbolReference, bool isUpdatable, bool isDeviceSheet)
        {
            this.FullLibraryIdentifier = fullLibraryIdentifier;
            this.DesignItemId = designItemId;
            this.SymbolReference = symbolReference;
            this.IsUpdatable = isUpdatable;
            this.IsDeviceSheet = isDeviceSheet;
        }

        /// <summary>
        /// Placeholder with empty strings and both flags false, handed back by lookups that find
        /// nothing.
        /// </summary>
        public static LibraryUpdateOption Empty = new LibraryUpdateOption(FullLibraryIdentifier.Empty, string.Empty, string.Empty, false, false);
    }
}
