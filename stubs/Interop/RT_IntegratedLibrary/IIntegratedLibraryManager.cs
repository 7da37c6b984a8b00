// Stand-in for the host's interop interface RT_IntegratedLibrary.IIntegratedLibraryManager.
namespace RT_IntegratedLibrary
{
    public interface IIntegratedLibraryManager : ILibraryServer
    {
        ILibraryDataReader GetDataReader();
        int GetComponentCount(string libraryPath);
        string GetComponentName(string libraryPath, int index);
        int ModelCount(string componentName, string libraryPath, string modelType);
        string ModelName(string componentName, string libraryPath, string modelType, int index);
        void UpdateCachedFileIfNecessary(string fileName);
        bool BrowseDatafileEntity(RT_Library.TLibIdentifierKind kind, ref string libraryIdentifier, ref string entityName, string documentKind, out string localFilePath);
        string FindDatafileEntitySourceLibraryPath(RT_Library.TLibIdentifierKind kind, string libraryIdentifier, string entityName, string fileKind);
        string FindDatafileEntityLibraryPath(RT_Library.TLibIdentifierKind kind, string libraryIdentifier, string entityName, string fileKind);
    }
}
