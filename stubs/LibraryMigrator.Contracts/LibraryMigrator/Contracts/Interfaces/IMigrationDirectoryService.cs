// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.IMigrationDirectoryService.
namespace LibraryMigrator.Contracts.Interfaces
{
    public interface IMigrationDirectoryService
    {
    }
}
