// Stand-in for the host's interop enum RT_PCB.TTestpointAllowedSide.
namespace RT_PCB
{
    public enum TTestpointAllowedSide
    {
        eAllowSide_Top,
        eAllowSide_Bottom
    }
}
