// Stand-in for the library migration engine's LibraryMigrator.Engine.LibraryConfiguration: a source library the migrator holds.
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;

namespace LibraryMigrator.Engine
{
    public class LibraryConfiguration : ILibraryMigratorEntity
    {
        public LibraryConfiguration(string libraryPath)
        {
            LibraryPath = libraryPath;
        }

        public string LibraryPath { get; }

        public LibraryMigratorEntityId ObjectId => LibraryMigratorEntityId.Library;
    }
}
