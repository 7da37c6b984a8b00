// Stand-in for the host's interop interface RT_IntegratedLibrary.ILibraryData.
namespace RT_IntegratedLibrary
{
    public interface ILibraryData
    {
        string Name();
        string FilePath();
        TLibraryType Kind();
        ISubLibraryDataList SubLibraryList();
    }
}
