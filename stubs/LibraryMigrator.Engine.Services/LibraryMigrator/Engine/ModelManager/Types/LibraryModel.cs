// Stand-in for the library migration engine's LibraryMigrator.Engine.ModelManager.Types.LibraryModel: a model of a source library.
namespace LibraryMigrator.Engine.ModelManager.Types
{
    public class LibraryModel
    {
    }
}
