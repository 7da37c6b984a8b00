// Stand-in for the host's interop enum Rt_Schematic.TLineStyle.
namespace Rt_Schematic
{
    public enum TLineStyle
    {
        eDashDotted,
        eDashed,
        eDotted,
        eSolid,
        Solid,
        eLineStyleSolid,
        eLineStyleDotted
    }
}
