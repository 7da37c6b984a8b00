/*
 * Declares MigrationProgressDialogRunner implementing IMigrationProgressDialogRunner, with no
 * members of its own.
 */
namespace LibraryMigrator.Server.Services
{
    public class MigrationProgressDialogRunner : Interfaces.IMigrationProgressDialogRunner
    {
    }
}
