// Stand-in for the host's interop struct RT_ComponentSearch.TGenericComponentSearchInfo: what a generic component is searched by.
namespace RT_ComponentSearch
{
    public struct TGenericComponentSearchInfo
    {
        public string Keyword;
        public string ComponentType;
        public string AppliedFilters;
    }
}
