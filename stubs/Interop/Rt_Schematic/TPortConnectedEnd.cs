// Stand-in for the host's interop enum Rt_Schematic.TPortConnectedEnd.
namespace Rt_Schematic
{
    public enum TPortConnectedEnd
    {
        ePortNone,
        ePortLeft,
        ePortRight,
        Up,
        Down,
        Both,
        None = ePortNone
    }
}
