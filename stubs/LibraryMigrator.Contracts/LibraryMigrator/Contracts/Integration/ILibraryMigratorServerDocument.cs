// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Integration.ILibraryMigratorServerDocument: the migrator document other plug-ins read.
using LibraryMigrator.Contracts.Interfaces;

namespace LibraryMigrator.Contracts.Integration
{
    public interface ILibraryMigratorServerDocument
    {
        ILibraryMigratorEntity[] GetSelectedEntities();
    }
}
