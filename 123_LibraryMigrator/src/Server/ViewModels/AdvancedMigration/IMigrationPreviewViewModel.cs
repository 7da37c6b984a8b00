/*
 * Declares the IMigrationPreviewViewModel interface, which requires no members of implementers.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration
{
    public interface IMigrationPreviewViewModel
    {
    }
}
