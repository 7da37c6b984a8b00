// Stand-in for the host's interop enum RT_PCB.TRoutingCornerStyle.
namespace RT_PCB
{
    public enum TRoutingCornerStyle
    {
        CornerStyle90,
        CornerStyle45,
        CornerStyleAny
    }
}
