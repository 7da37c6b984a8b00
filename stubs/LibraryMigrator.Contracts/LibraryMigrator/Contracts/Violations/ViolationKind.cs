// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Violations.ViolationKind: what a migration check looks for.
namespace LibraryMigrator.Contracts.Violations
{
    public enum ViolationKind
    {
        ComponentTemplateIsDuplicated,
        ParameterIsMissing
    }
}
