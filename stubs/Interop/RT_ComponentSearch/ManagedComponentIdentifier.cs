// Stand-in for the host's interop class RT_ComponentSearch.ManagedComponentIdentifier: a vault component to search from.
namespace RT_ComponentSearch
{
    public class ManagedComponentIdentifier
    {
        public string VaultGUID { get; set; }

        public string ItemGUID { get; set; }

        public string RevisionGUID { get; set; }

        public string FootprintName { get; set; }
    }
}
