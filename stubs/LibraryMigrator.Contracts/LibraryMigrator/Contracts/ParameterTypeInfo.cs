// Stand-in for the library migrator's contract LibraryMigrator.Contracts.ParameterTypeInfo: a parameter type the server knows.
namespace LibraryMigrator.Contracts
{
    public class ParameterTypeInfo
    {
        public ParameterTypeInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
