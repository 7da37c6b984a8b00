/*
 * Declares ColumnSettingsManager, a class with no members beyond its default constructor.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview.Entities.Columns
{
    public class ColumnSettingsManager
    {
    }
}
