// Stand-in for the host's interop interface RT_LibraryInterface.ILibraryInterface.
namespace RT_LibraryInterface
{
    public interface ILibraryInterface
    {
        string FindComponentDisplayPath(RT_Library.TLibIdentifierKind kind, string vault, string revision);
        bool FindLibraryInformation(RT_Library.TLibIdentifierKind kind, string libraryIdentifier, string designItemId, out string sourceLibraryPath, out string tableName);
        bool FindComponentSymbol(RT_Library.TLibIdentifierKind libIdentifierKind, string libIdentifier, string designItemId, out string fullLibPath, out string libReference);
        string GetComponentPlacementParameters(RT_Library.TLibIdentifierKind libIdentifierKind, string libIdentifier, string designItemId);
        bool FindComponentAndModelLibraryPath(RT_Library.TLibIdentifierKind kind, string vaultGuid, string revisionGuid, string modelRevisionGuid, string entityName, string fileKind, out string foundIn, out string filePath);
        string GetGenericComponentPlacementParameters(string vaultGuid, string symbolRevisionGuid, string footprintRevisionGuid, string templateGuid, string parameters);
    }
}
