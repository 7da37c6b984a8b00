// Stand-in for the library migration engine's interface LibraryMigrator.Engine.Interfaces.IServerDataProvider.
namespace LibraryMigrator.Engine.Interfaces
{
    public interface IServerDataProvider
    {
    }
}
