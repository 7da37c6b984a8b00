// Stand-in for the library migrator's contract LibraryMigrator.Contracts.ValueSettingsString: a text setting and where its value comes from.
namespace LibraryMigrator.Contracts
{
    public class ValueSettingsString
    {
        public ValueSettingsString()
        {
        }

        public ValueSettingsString(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public DataSource Source { get; set; }

        public bool IsReadOnly { get; set; }

        public override string ToString()
        {
            return Value ?? string.Empty;
        }
    }
}
