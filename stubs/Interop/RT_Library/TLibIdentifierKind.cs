// Stand-in for the host's interop enum RT_Library.TLibIdentifierKind.
namespace RT_Library
{
    public enum TLibIdentifierKind
    {
        eLibIdentifierKindAny,
        eLibIdentifierKindIntLibMan,
        eLibIdentifierKindPath,
        es_LibKind_HRIDs,
        eLibIdentifierKind_Any,
        eLibIdentifierKind_NameWithType,
        eLI_Any,
        eLI_FullPath,
        eIdIsDiskFilename,
        eIdIsDatabaseTableName,
        eIdIsFullPath,
        eLibIdentifierKind_FullPath,
        eLibIdentifierKindUnknown
    }
}
