// Stand-in for the host's interop enum RT_PCB.TPolygonNameTemplates.
namespace RT_PCB
{
    public enum TPolygonNameTemplates
    {
        ePolygonName_LAYER_NAME_NET_NAME_PXXX,
        ePolygonName_LXX_NET_NAME_PXXX,
        ePolygonName_NET_NAME_LAYER_NAME_PXXX,
        ePolygonName_NET_NAME_LXXPXXX
    }
}
