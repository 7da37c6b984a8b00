// Stand-in for the library migration engine's interface LibraryMigrator.Engine.Interfaces.ILibraryMigratorService.
namespace LibraryMigrator.Engine.Interfaces
{
    public interface ILibraryMigratorService
    {
    }
}
