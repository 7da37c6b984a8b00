// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.LibraryMigratorService: the engine is not rebuilt.
using LibraryMigrator.Engine.Interfaces;

namespace LibraryMigrator.Engine.Services
{
    public class LibraryMigratorService : ILibraryMigratorService
    {
    }
}
