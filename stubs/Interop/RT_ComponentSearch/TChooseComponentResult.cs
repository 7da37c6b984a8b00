// Stand-in for the host's interop struct RT_ComponentSearch.TChooseComponentResult: a component chooser's answer.
namespace RT_ComponentSearch
{
    public struct TChooseComponentResult
    {
        /// <summary>Whether the user chose a component to replace the current one with.</summary>
        public bool Replace;
        public TComponentSearchResult ComponentSearchResult;
    }
}
