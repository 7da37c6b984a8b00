// Stand-in for the library migrator's contract LibraryMigrator.Contracts.LibraryMigratorEntityId: what kind of object an entity is.
namespace LibraryMigrator.Contracts
{
    public enum LibraryMigratorEntityId
    {
        NonValidObjectId,
        Library,
        EmptyConfiguration
    }
}
