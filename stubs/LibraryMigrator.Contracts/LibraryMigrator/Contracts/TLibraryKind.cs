// Stand-in for the library migrator's contract LibraryMigrator.Contracts.TLibraryKind: what a source library is.
namespace LibraryMigrator.Contracts
{
    public enum TLibraryKind
    {
        Model,
        eMelnotroLibraryConnected
    }
}
