// Stand-in for the host's interop enum Rt_Schematic.THarnessLayoutConnectionPointStyle.
namespace Rt_Schematic
{
    public enum THarnessLayoutConnectionPointStyle
    {
        hcpsLarge,
        eHLCP_1dot5X1mm,
        scCircle = hcpsLarge,
        scRectangle = eHLCP_1dot5X1mm,
        eCircle = hcpsLarge,
        eSquareConnectionPoint = eHLCP_1dot5X1mm,
        eInsulator
    }
}
