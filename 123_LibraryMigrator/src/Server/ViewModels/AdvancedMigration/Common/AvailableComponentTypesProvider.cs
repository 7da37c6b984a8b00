/*
 * Declares AvailableComponentTypesProvider, a class with no members beyond its default
 * constructor.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Common
{
    public class AvailableComponentTypesProvider
    {
    }
}
