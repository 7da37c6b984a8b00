// Stand-in for the host's interop enum Rt_Schematic.TArrowKind.
namespace Rt_Schematic
{
    public enum TArrowKind
    {
    }
}
