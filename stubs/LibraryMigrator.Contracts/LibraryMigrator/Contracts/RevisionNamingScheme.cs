// Stand-in for the library migrator's contract LibraryMigrator.Contracts.RevisionNamingScheme: a configuration setting the panel passes through.
namespace LibraryMigrator.Contracts
{
    public class RevisionNamingScheme
    {
    }
}
