// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Violations.ViolationSettingsComponentTemplateIsDuplicated: the check for a component template used twice.
namespace LibraryMigrator.Contracts.Violations
{
    public class ViolationSettingsComponentTemplateIsDuplicated : ViolationSettingsBase
    {
        public ViolationSettingsComponentTemplateIsDuplicated()
        {
            Kind = ViolationKind.ComponentTemplateIsDuplicated;
        }
    }
}
