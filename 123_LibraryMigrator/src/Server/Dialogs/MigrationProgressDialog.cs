/*
 * Declares MigrationProgressDialog implementing IMigrationProgressDialog, with no members of its
 * own.
 */
namespace LibraryMigrator.Server.Dialogs
{
    public class MigrationProgressDialog : Services.Interfaces.IMigrationProgressDialog
    {
    }
}
