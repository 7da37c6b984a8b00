// Stand-in for the host's interop enum RT_PCB.TPolyHatchStyle.
namespace RT_PCB
{
    public enum TPolyHatchStyle
    {
        ePolyHatch90,
        ePolyHatch45,
        ePolyHatchVertical,
        ePolyHatchHorizontal,
        eNoHatching,
        ePolySolid,
        ePolyNoHatch,
        ePolySolidHatch,
        ePoly45Hatch,
        ePoly90Hatch,
        ePolyHorzHatch,
        ePolyVertHatch
    }
}
