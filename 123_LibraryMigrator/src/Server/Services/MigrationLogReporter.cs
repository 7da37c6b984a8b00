/*
 * Declares MigrationLogReporter implementing IMigrationLogReporter, with no members of its own.
 */
namespace LibraryMigrator.Server.Services
{
    public class MigrationLogReporter : Interfaces.IMigrationLogReporter
    {
    }
}
