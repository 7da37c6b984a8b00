// Stand-in for the host's interop interface RT_IntegratedLibrary.ILibraryMetadata.
namespace RT_IntegratedLibrary
{
    public interface ILibraryMetadata
    {
        string FilePath();
    }
}
