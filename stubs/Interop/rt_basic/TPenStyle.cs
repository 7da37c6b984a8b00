// Stand-in for the host's interop enum rt_basic.TPenStyle.
namespace rt_basic
{
    public enum TPenStyle
    {
        psSolid,
        psDash,
        psDot,
        psDashDot,
        psDashDotDot
    }
}
