// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.IEmptyConfiguration: the entity shown when no library is selected.
namespace LibraryMigrator.Contracts.Interfaces
{
    public interface IEmptyConfiguration : ILibraryMigratorEntity
    {
    }
}
