// Stand-in for the host's interop interface RT_IntegratedLibrary.ISubLibraryData.
namespace RT_IntegratedLibrary
{
    public interface ISubLibraryData
    {
        string Name();
    }
}
