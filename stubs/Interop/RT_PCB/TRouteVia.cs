// Stand-in for the host's interop enum RT_PCB.TRouteVia.
namespace RT_PCB
{
    public enum TRouteVia
    {
        eRouteVia_ThroughHole,
        eRouteVia_Blind_Buried_Adjacent,
        eRouteVia_Blind_Buried_Any,
        eRouteVia_Undefined
    }
}
