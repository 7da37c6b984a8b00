/*
 * Implements IFolderStructureBrowserViewModel and keeps the migrator service passed to its
 * constructor in a read-only field.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview.Hierarchy
{
    public class FolderStructureBrowserViewModel : IFolderStructureBrowserViewModel
    {
        private readonly Engine.Interfaces.ILibraryMigratorService migrator;

        public FolderStructureBrowserViewModel(Engine.Interfaces.ILibraryMigratorService migrator)
        {
            this.migrator = migrator;
        }
    }
}
