// Stand-in for the host's interop class RT_ComponentSearch.TComponentSearchResult: the component a search picked.
namespace RT_ComponentSearch
{
    public class TComponentSearchResult
    {
        public bool IsManaged { get; set; }

        public LibraryComponentIdentifier LibraryComponent { get; set; }

        public TManagedComponentRevision ManagedComponent { get; set; }
    }
}
