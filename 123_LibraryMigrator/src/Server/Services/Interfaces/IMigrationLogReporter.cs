/*
 * Declares the IMigrationLogReporter interface, which requires no members of implementers.
 */
namespace LibraryMigrator.Server.Services.Interfaces
{
    public interface IMigrationLogReporter
    {
    }
}
