// Stand-in for the host's interop enum Rt_Schematic.TUnitSystem.
namespace Rt_Schematic
{
    public enum TUnitSystem
    {
        eImperial,
        eMetric,
        eUnitSystem_Englsh,
        eUnitSystem_Metric,
        eUnitSystem_Imperial,
        tUnit_Mm,
        tUnit_Mil
    }
}
