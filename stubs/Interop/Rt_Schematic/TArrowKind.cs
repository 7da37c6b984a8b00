// Stand-in for the host's interop enum Rt_Schematic.TArrowKind.
namespace Rt_Schematic
{
    public enum TArrowKind
    {
        REV_BLACK,
        REV_HOLLOW,
        REV_OPEN,
        REV_TAIL,
        eTriangle = REV_HOLLOW,
        eArrow = REV_OPEN,
        eArrowTail = REV_TAIL
    }
}
