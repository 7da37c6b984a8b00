// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Violations.ViolationLevel: how a failed check is reported.
namespace LibraryMigrator.Contracts.Violations
{
    public enum ViolationLevel
    {
        NoReport,
        Warning,
        Error,
        FatalError
    }
}
