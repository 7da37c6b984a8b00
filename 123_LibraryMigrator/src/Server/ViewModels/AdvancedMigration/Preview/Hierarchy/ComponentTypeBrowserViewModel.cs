/*
 * Implements IComponentTypeBrowserViewModel and keeps the migrator service passed to its
 * constructor in a read-only field.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview.Hierarchy
{
    public class ComponentTypeBrowserViewModel : IComponentTypeBrowserViewModel
    {
        private readonly Engine.Interfaces.ILibraryMigratorService migrator;

        public ComponentTypeBrowserViewModel(Engine.Interfaces.ILibraryMigratorService migrator)
        {
            this.migrator = migrator;
        }
    }
}
