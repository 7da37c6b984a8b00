// Stand-in for the host's interop enum Rt_Schematic.TUnit.
namespace Rt_Schematic
{
    public enum TUnit
    {
        eMils,
        eMM,
        eUnitMils,
        eUnitMM,
        euMils,
        eMil,
        eDXP,
        eIN,
        eAutoImperial,
        eCM,
        eM,
        eAutoMetric,
        eImperial,
        eMetric,
        Mils,
        Millimeters,
        DXPMils,
        Dots,
        DXPDots,
        Inches,
        Microns,
        Centimeters
    }
}
