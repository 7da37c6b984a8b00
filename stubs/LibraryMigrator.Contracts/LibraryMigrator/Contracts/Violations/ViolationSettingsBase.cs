// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Violations.ViolationSettingsBase: one migration check and its level.
namespace LibraryMigrator.Contracts.Violations
{
    public class ViolationSettingsBase
    {
        public ViolationKind Kind { get; set; }

        public string Description { get; set; }

        public ViolationLevel Level { get; set; }

        public ViolationLevel DefaultLevel { get; set; }
    }
}
