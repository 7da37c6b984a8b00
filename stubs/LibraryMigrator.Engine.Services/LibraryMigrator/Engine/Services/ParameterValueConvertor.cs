// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.ParameterValueConvertor: the engine is not rebuilt.
namespace LibraryMigrator.Engine.Services
{
    public class ParameterValueConvertor
    {
    }
}
