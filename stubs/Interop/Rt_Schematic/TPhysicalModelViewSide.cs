// Stand-in for the host's interop enum Rt_Schematic.TPhysicalModelViewSide.
namespace Rt_Schematic
{
    public enum TPhysicalModelViewSide
    {
        ePMVS_None,
        eAxoFrontView,
        eAxoBackView,
        eAxoTopView,
        eAxoBottomView,
        eAxoLeftSide,
        eAxoRightSide,
        eAxoTopLeftFrontView,
        eAxoTopRightFrontView,
        eAxoTopLeftBackView,
        eAxoTopRightBackView,
        eAxoBottomLeftFrontView,
        eAxoBottomRightFrontView,
        eAxoBottomLeftBackView,
        eAxoBottomRightBackView
    }
}
