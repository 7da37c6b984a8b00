// Stand-in for the host's interop enum RT_PCB.TDimensionKind.
namespace RT_PCB
{
    public enum TDimensionKind
    {
        eNoDimension
    }
}
