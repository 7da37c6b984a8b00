/*
 * Implements IEntityDetailsViewModel and keeps the migrator service passed to its constructor in a
 * read-only field.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview.Entities.Details
{
    public class EntityDetailsViewModel : IEntityDetailsViewModel
    {
        private readonly Engine.Interfaces.ILibraryMigratorService migrator;

        public EntityDetailsViewModel(Engine.Interfaces.ILibraryMigratorService migrator)
        {
            this.migrator = migrator;
        }
    }
}
