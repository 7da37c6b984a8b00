/*
 * Declares MigrationSettings as an IMigrationSettings implementation with no members of its own.
 */
namespace LibraryMigrator.Server.Services
{
    public class MigrationSettings : Interfaces.IMigrationSettings
    {
    }
}
