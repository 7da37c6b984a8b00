// Stand-in for the host's interop enum RT_PCB.TRouteLayer.
namespace RT_PCB
{
    public enum TRouteLayer
    {
        eRouteLayerNotUsed,
        eRouteLayerHorizontal,
        eRouteLayerVertical,
        eRouteLayerAny,
        eRouteLayer1OClock,
        eRouteLayer2OClock,
        eRouteLayer4OClock,
        eRouteLayer5OClock,
        eRouteLayer45Up,
        eRouteLayer45Down,
        eRouteLayerFanOut,
        eRouteLayerAutomatic
    }
}
