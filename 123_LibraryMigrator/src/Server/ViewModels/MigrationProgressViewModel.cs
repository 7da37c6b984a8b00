/*
 * Declares MigrationProgressViewModel, a class with no members beyond its default constructor.
 */
namespace LibraryMigrator.Server.ViewModels
{
    public class MigrationProgressViewModel
    {
    }
}
