// Stand-in for the host's interop enum Rt_Schematic.TSpliceObjectStyle.
namespace Rt_Schematic
{
    public enum TSpliceObjectStyle
    {
        eSOS_1x1mm,
        eSpliceObjectSmall,
        EInLine = eSOS_1x1mm,
        ECircle = eSpliceObjectSmall,
        eInline = eSOS_1x1mm,
        eCircle = eSpliceObjectSmall
    }
}
