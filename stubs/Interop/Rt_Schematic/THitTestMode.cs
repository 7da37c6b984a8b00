// Stand-in for the host's interop enum Rt_Schematic.THitTestMode.
namespace Rt_Schematic
{
    public enum THitTestMode
    {
        c_LocationCoarse,
        htmAll
    }
}
