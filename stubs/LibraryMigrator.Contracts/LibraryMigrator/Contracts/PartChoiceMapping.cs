// Stand-in for the library migrator's contract LibraryMigrator.Contracts.PartChoiceMapping: the source fields that give a part choice.
namespace LibraryMigrator.Contracts
{
    public class PartChoiceMapping
    {
        public PartChoiceMapping()
        {
        }

        public PartChoiceMapping(bool isRequired, bool isEnabled, string nameFieldName, string partNumberFieldName)
        {
            IsRequired = isRequired;
            IsEnabled = isEnabled;
            NameFieldName = nameFieldName;
            PartNumberFieldName = partNumberFieldName;
        }

        public bool IsRequired { get; set; }

        public bool IsEnabled { get; set; }

        public string NameFieldName { get; set; }

        public string PartNumberFieldName { get; set; }
    }
}
