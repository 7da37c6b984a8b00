// Stand-in for the host's interop interface RT_IntegratedLibrary.IIntegratedLibraryManager.
namespace RT_IntegratedLibrary
{
    public interface IIntegratedLibraryManager
    {
        ILibraryDataReader GetDataReader();
    }
}
