// Stand-in for the host's interop enum Rt_Schematic.TCursorShape.
namespace Rt_Schematic
{
    public enum TCursorShape
    {
        crsrShapeHollow
    }
}
