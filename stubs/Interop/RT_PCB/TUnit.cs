// Stand-in for the host's interop enum RT_PCB.TUnit.
namespace RT_PCB
{
    public enum TUnit
    {
        eUnitMM,
        eUnitMil,
        eImperial,
        Eunit_Mils,
        eMetric,
        Metric,
        Imperial,
        eUnit_Metric,
        eUnit_Imperial,
        Mil
    }
}
