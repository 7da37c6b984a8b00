// Stand-in for the host's interop enum Rt_Schematic.TIeeeSymbolPosition.
namespace Rt_Schematic
{
    public enum TIeeeSymbolPosition
    {
    }
}
