// Stand-in for the host's interop enum Rt_Schematic.TBusTextStyle.
namespace Rt_Schematic
{
    public enum TBusTextStyle
    {
        btsFull,
        btsPrefix
    }
}
