// Stand-in for the host's interop enum RT_PCB.TViewDisplayUnitsType.
namespace RT_PCB
{
    public enum TViewDisplayUnitsType
    {
        eViewUnitImperial,
        eViewUnitMetric,
        eViewUnitBoth
    }
}
