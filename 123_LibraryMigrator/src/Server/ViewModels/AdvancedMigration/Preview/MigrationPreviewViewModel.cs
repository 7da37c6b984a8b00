/*
 * Holds the migration directory service and the three preview browsers, which browse by component
 * type, by folder structure and by entity. Each is passed in through the constructor and kept in a
 * read-only field, so the preview keeps the same browser instances for its whole lifetime.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview
{
    public class MigrationPreviewViewModel : IMigrationPreviewViewModel
    {
        private readonly Contracts.Interfaces.IMigrationDirectoryService migrationDirectoryService;
        private readonly IComponentTypeBrowserViewModel componentTypeBrowser;
        private readonly IFolderStructureBrowserViewModel folderStructureBrowser;
        private readonly IEntityBrowserViewModel entityBrowser;

        public MigrationPreviewViewModel(Contracts.Interfaces.IMigrationDirectoryService migrationDirectoryService, IComponentTypeBrowserViewModel componentTypeBrowser, IFolderStructureBrowserViewModel folderStructureBrowser, IEntityBrowserViewModel entityBrowser)
        {
            this.migrationDirectoryService = migrationDirectoryService;
            this.componentTypeBrowser = componentTypeBrowser;
            this.folderStructureBrowser = folderStructureBrowser;
            this.entityBrowser = entityBrowser;
        }
    }
}
