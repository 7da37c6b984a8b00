// Stand-in for the host's interop interface RT_IntegratedLibrary.ILibraryDataReader.
namespace RT_IntegratedLibrary
{
    public interface ILibraryDataReader
    {
        int Count();
        ILibraryMetadata GetMetadata(int index);
        ILibraryData Get(int index);
    }
}
