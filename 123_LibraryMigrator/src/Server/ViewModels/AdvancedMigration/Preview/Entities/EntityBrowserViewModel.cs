/*
 * Holds what its constructor receives: the migrator, the migration directory service, an entity
 * details view model and a column view model factory. It also holds two factories, one wrapping a
 * LibraryModel in a LibraryModelViewModel and the other wrapping a ServerComponent in a
 * ComponentViewModel. All of these stay in read-only fields for the object's lifetime.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview.Entities
{
    public class EntityBrowserViewModel : IEntityBrowserViewModel
    {
        private readonly Engine.Interfaces.ILibraryMigratorService migrator;
        private readonly Contracts.Interfaces.IMigrationDirectoryService migrationDirectoryService;
        private readonly IEntityDetailsViewModel entityDetails;
        private readonly Columns.ColumnViewModelFactory columnViewModelFactory;
        /// <summary>
        /// Called with a LibraryModel, it returns a view model that pairs that model with the
        /// migration settings.
        /// </summary>
        private readonly System.Func<Engine.ModelManager.Types.LibraryModel, LibraryModelViewModel> libraryModelViewModelFactory;
        private readonly System.Func<Engine.ServerComponent, ComponentViewModel> componentViewModelFactory;

        public EntityBrowserViewModel(Engine.Interfaces.ILibraryMigratorService migrator, Contracts.Interfaces.IMigrationDirectoryService migrationDirectoryService, IEntityDetailsViewModel entityDetails, Columns.ColumnViewModelFactory columnViewModelFactory, System.Func<Engine.ModelManager.Types.LibraryModel, LibraryModelViewModel> libraryModelViewModelFactory, System.Func<Engine.ServerComponent, ComponentViewModel> componentViewModelFactory)
        {
            this.migrator = migrator;
            this.migrationDirectoryService = migrationDirectoryService;
            this.entityDetails = entityDetails;
            this.columnViewModelFactory = columnViewModelFactory;
            this.libraryModelViewModelFactory = libraryModelViewModelFactory;
            this.componentViewModelFactory = componentViewModelFactory;
        }
    }
}
