// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.MigrationDirectoryService: the engine is not rebuilt.
using LibraryMigrator.Contracts.Interfaces;

namespace LibraryMigrator.Engine.Services
{
    public class MigrationDirectoryService : IMigrationDirectoryService
    {
    }
}
