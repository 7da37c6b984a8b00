// Stand-in for the library migration engine's interface LibraryMigrator.Engine.Interfaces.ILibraryMigratorService.
using System.Collections.Generic;
using LibraryMigrator.Contracts.Interfaces;

namespace LibraryMigrator.Engine.Interfaces
{
    public interface ILibraryMigratorService
    {
        IReadOnlyList<ILibraryMigratorEntity> Libraries { get; }

        ILibraryMigratorEntity AddLibrary(string libraryPath);

        void ExportConfiguration(string fileName);

        void ImportConfiguration(string fileName);
    }
}
