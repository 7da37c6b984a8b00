// Stand-in for the host's interop enum Rt_Schematic.TTextVertAnchor.
namespace Rt_Schematic
{
    public enum TTextVertAnchor
    {
    }
}
