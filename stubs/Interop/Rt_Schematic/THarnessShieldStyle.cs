// Stand-in for the host's interop enum Rt_Schematic.THarnessShieldStyle.
namespace Rt_Schematic
{
    public enum THarnessShieldStyle
    {
        eShield,
        eShieldWithConnection
    }
}
