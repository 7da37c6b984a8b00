// Stand-in for the library migrator's contract LibraryMigrator.Contracts.DataSource: where a parameter mapping comes from.
namespace LibraryMigrator.Contracts
{
    public enum DataSource
    {
        Default,
        CurrentLibrary,
        Library,
        System,
        Template,
        User
    }
}
