// Stand-in for the library migrator's contract LibraryMigrator.Contracts.LifeCycleDefinition: a configuration setting the panel passes through.
namespace LibraryMigrator.Contracts
{
    public class LifeCycleDefinition
    {
    }
}
