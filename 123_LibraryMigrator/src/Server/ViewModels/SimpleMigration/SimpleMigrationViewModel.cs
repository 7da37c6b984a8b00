/*
 * Declares SimpleMigrationViewModel, a class with no members beyond its default constructor.
 */
namespace LibraryMigrator.Server.ViewModels.SimpleMigration
{
    public class SimpleMigrationViewModel
    {
    }
}
