// Stand-in for the host's interop enum RT_PCB.TUnitStyle.
namespace RT_PCB
{
    public enum TUnitStyle
    {
        eUnit_Always,
        eUnit_Default,
        eUnit_Unknown
    }
}
