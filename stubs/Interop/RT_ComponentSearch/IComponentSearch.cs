// Stand-in for the host's interop interface RT_ComponentSearch.IComponentSearch.
namespace RT_ComponentSearch
{
    public interface IComponentSearch
    {
        bool TrySelectComponentToReplace(ManagedComponentIdentifier component, out TComponentSearchResult result);
        bool TrySelectLibraryComponentToReplace(LibraryComponentIdentifier component, out TComponentSearchResult result);
        bool TrySelectGenericComponentToReplace(TGenericComponentSearchInfo searchInfo, out TComponentSearchResult result);
        void UpdateGenericComponentsCache();
    }
}
