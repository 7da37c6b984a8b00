// Stand-in for the library migrator's contract LibraryMigrator.Contracts.ParameterMapping: a source parameter mapped onto a server parameter.
namespace LibraryMigrator.Contracts
{
    public class ParameterMapping
    {
        public string ServerParameter { get; set; }

        public string SourceParameter { get; set; }

        public string Type { get; set; }

        public DataSource Source { get; set; }

        public bool IsRequired { get; set; }

        public bool IsImported { get; set; }
    }
}
