// Stand-in for the host's interop enum Rt_Schematic.THorizontalAlign.
namespace Rt_Schematic
{
    public enum THorizontalAlign
    {
        eHA_Center,
        eHA_Left,
        eHA_Right,
        cHAlignLeft,
        eAlignRight = eHA_Right,
        thaLeft = eHA_Left,
        thaCenter = eHA_Center,
        thaRight = eHA_Right,
        eHAlign_Center = eHA_Center,
        eHAlign_Right = eHA_Right,
        eLeftAlign = eHA_Left,
        eCenterAlign = eHA_Center,
        eRightAlign = eHA_Right,
        eLeft = eHA_Left,
        eRight = eHA_Right,
        eHorizCentreAlign = eHA_Center,
        eHorizontalAlignment_Center = eHA_Center,
        eHorizontalAlignment_Left = eHA_Left,
        eHorizontalAlignment_Right = eHA_Right,
        eAlign_Left = eHA_Left
    }
}
