/*
 * Implements the analyze-stage interface and keeps the migrator service passed to its constructor
 * in a read-only field.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Sources
{
    public class AnalyzeSourceLibrariesViewModel : IMigrationStage_AnalyzeViewModel
    {
        private readonly Engine.Interfaces.ILibraryMigratorService migrator;

        public AnalyzeSourceLibrariesViewModel(Engine.Interfaces.ILibraryMigratorService migrator)
        {
            this.migrator = migrator;
        }
    }
}
