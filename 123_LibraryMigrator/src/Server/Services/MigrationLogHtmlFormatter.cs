/*
 * Declares MigrationLogHtmlFormatter implementing IMigrationLogFormatter, with no members of its
 * own.
 */
namespace LibraryMigrator.Server.Services
{
    public class MigrationLogHtmlFormatter : Interfaces.IMigrationLogFormatter
    {
    }
}
