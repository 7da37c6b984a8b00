// Stand-in for the host's interop enum RT_PCB.TNetScope.
namespace RT_PCB
{
    public enum TNetScope
    {
        eNetScope_DifferentNets,
        eNetScope_SameNetOnly,
        eNetScope_AnyNet,
        eNetScope_DifferentPairs,
        eNetScope_SameDiffPairs,
        eNetScope_NamedNetOrNetClass
    }
}
