// Stand-in for the host's interop class RT_ComponentSearch.TManagedComponentRevision: a vault component revision.
namespace RT_ComponentSearch
{
    public class TManagedComponentRevision
    {
        public string VaultGUID { get; set; }

        public string FootprintName { get; set; }

        public Rt_EDMS.IULB_ItemRevision ItemRevision { get; set; }
    }
}
