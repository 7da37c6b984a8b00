// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.ILibraryMigratorEntity.
namespace LibraryMigrator.Contracts.Interfaces
{
    public interface ILibraryMigratorEntity
    {
        LibraryMigratorEntityId ObjectId { get; }
    }
}
