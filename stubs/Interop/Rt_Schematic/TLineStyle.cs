// Stand-in for the host's interop enum Rt_Schematic.TLineStyle.
namespace Rt_Schematic
{
    public enum TLineStyle
    {
        eDashDotted,
        eDashed,
        eDotted,
        eSolid,
        eLineStyleSolid,
        Solid = eLineStyleSolid,
        eLineStyleDotted,
        tlsSolid = eSolid,
        tlsDash = eDashed,
        tlsDot = eDotted,
        tlsDashDot = eDashDotted,
        eLineStyleDashed = eDashed,
        eLineStyleDashDotted = eDashDotted,
        eLineStyle_Solid = eLineStyleSolid,
        eLineStyle_Dotted = eLineStyleDotted,
        tsSolid = eSolid,
        tsDashed = eDashed,
        tsDotted = eDotted,
        tsDashDotted = eDashDotted
    }
}
