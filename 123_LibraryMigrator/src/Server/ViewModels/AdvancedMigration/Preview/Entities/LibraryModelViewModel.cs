/*
 * Pairs one LibraryModel with the migration settings. Both are given to the constructor and kept
 * in read-only fields for the view model's lifetime.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview.Entities
{
    public class LibraryModelViewModel
    {
        private readonly Engine.ModelManager.Types.LibraryModel model;
        private readonly Services.Interfaces.IMigrationSettings migrationSettings;

        public LibraryModelViewModel(Engine.ModelManager.Types.LibraryModel model, Services.Interfaces.IMigrationSettings migrationSettings)
        {
            this.model = model;
            this.migrationSettings = migrationSettings;
        }
    }
}
