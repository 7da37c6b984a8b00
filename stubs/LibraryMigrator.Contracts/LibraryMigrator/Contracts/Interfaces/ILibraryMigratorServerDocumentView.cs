// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.ILibraryMigratorServerDocumentView: the view the configuration commands run on.
namespace LibraryMigrator.Contracts.Interfaces
{
    public interface ILibraryMigratorServerDocumentView
    {
        bool CanExportConfiguration { get; }

        bool CanImportConfiguration { get; }

        void ExportConfiguration();

        void ImportConfiguration();
    }
}
