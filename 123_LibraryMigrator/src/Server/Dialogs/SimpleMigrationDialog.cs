/*
 * Declares SimpleMigrationDialog implementing ISimpleMigrationDialog, with no members of its own.
 */
namespace LibraryMigrator.Server.Dialogs
{
    public class SimpleMigrationDialog : Services.Interfaces.ISimpleMigrationDialog
    {
    }
}
