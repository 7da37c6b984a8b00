/*
 * Declares the IMigrationStage_AnalyzeViewModel interface, which requires no members of
 * implementers.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration
{
    public interface IMigrationStage_AnalyzeViewModel
    {
    }
}
