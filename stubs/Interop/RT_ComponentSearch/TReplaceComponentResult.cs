// Stand-in for the host's interop struct RT_ComponentSearch.TReplaceComponentResult: what a library pick chose.
namespace RT_ComponentSearch
{
    public struct TReplaceComponentResult
    {
        public bool Replace;
        public TComponentSearchResult ComponentSearchResult;
    }
}
