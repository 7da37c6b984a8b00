// Stand-in for the host's interop interface RT_IntegratedLibrary.ISubLibraryDataList.
namespace RT_IntegratedLibrary
{
    public interface ISubLibraryDataList : System.Collections.IEnumerable
    {
    }
}
