// Stand-in for the host BOM engine's enum of part lifecycle states (Melnotro.ActiveBOM.Catalog.PartLifecycleStatus).
namespace Melnotro.ActiveBOM.Catalog
{
    public enum PartLifecycleStatus
    {
        Unknown,
        New,
        Production,
        NotRecommended,
        EndOfLife,
        Obsolete
    }
}
