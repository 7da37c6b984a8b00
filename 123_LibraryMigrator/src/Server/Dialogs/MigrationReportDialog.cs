/*
 * Declares MigrationReportDialog implementing IMigrationReportDialog, with no members of its own.
 */
namespace LibraryMigrator.Server.Dialogs
{
    public class MigrationReportDialog : Services.Interfaces.IMigrationReportDialog
    {
    }
}
