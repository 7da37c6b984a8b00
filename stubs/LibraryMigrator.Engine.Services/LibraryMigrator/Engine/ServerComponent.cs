// Stand-in for the library migration engine's LibraryMigrator.Engine.ServerComponent: a component as it will stand on the server.
namespace LibraryMigrator.Engine
{
    public class ServerComponent
    {
    }
}
