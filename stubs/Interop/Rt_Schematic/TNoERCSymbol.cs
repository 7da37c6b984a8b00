// Stand-in for the host's interop enum Rt_Schematic.TNoERCSymbol.
namespace Rt_Schematic
{
    public enum TNoERCSymbol
    {
        eCross,
        eCircle,
        eSquare,
        eRectAndCross,
        eRound,
        eCrosshair3D,
        eCheckBox,
        eStar,
        eTriangle,
        eX,
        eERC_ThinCross,
        eERC_ThickCross,
        eERC_SmallCross,
        eERC_CheckBox,
        eERC_Triangle,
        eSymbolArrowsCircle
    }
}
