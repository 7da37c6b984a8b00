// Stand-in for the library migrator's contract LibraryMigrator.Contracts.FeatureAllowance: which server features the migration may use.
namespace LibraryMigrator.Contracts
{
    public class FeatureAllowance
    {
        public static FeatureAllowance Empty => new FeatureAllowance();

        public bool ComponentTemplates { get; set; }

        public bool Lifecycle { get; set; }

        public bool RevisionNamingSchemes { get; set; }

        public bool ParameterTypes { get; set; }

        public bool ExtendedRevParameterTypes { get; set; }
    }
}
