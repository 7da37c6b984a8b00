// Stand-in for the host's interop class RT_ComponentSearch.LibraryComponentIdentifier: a library component to search from.
namespace RT_ComponentSearch
{
    public class LibraryComponentIdentifier
    {
        public string DesignItemID { get; set; }

        public string LibraryIdentifier { get; set; }

        public string FootprintName { get; set; }
    }
}
