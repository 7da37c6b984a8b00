// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.ServerDataProvider: the engine is not rebuilt.
using LibraryMigrator.Engine.Interfaces;

namespace LibraryMigrator.Engine.Services
{
    public class ServerDataProvider : IServerDataProvider
    {
    }
}
