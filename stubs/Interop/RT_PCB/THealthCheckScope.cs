// Stand-in for the host's interop enum RT_PCB.THealthCheckScope.
namespace RT_PCB
{
    public enum THealthCheckScope
    {
        ManualChecks,
        PCBLoading,
        FabOutput,
        HC_SCOPE_ALL_BOARD
    }
}
