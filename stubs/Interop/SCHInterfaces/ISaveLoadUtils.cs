// Stand-in for the host's interop interface SCHInterfaces.ISaveLoadUtils.
namespace SCHInterfaces
{
    public interface ISaveLoadUtils
    {
        ISchComponent CreateAndLoadComponentFromLibrary(string libraryReference, string libraryPath);
        ISchComponent CreateAndLoadComponent(RT_Library.TLibIdentifierKind libIdentifierKind, string libraryIdentifier, string designItemID, string designItemHRID);
    }
}
