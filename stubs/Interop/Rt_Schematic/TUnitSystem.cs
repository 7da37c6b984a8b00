// Stand-in for the host's interop enum Rt_Schematic.TUnitSystem.
namespace Rt_Schematic
{
    // Two unit systems, imperial first: callers index arrays by (int)unitSystem. The other names
    // stand for the same two values.
    public enum TUnitSystem
    {
        eImperial,
        eMetric,
        eUnitSystem_Englsh = eImperial,
        eUnitSystem_Metric = eMetric,
        eUnitSystem_Imperial = eImperial,
        tUnit_Mm = eMetric,
        tUnit_Mil = eImperial
    }
}
