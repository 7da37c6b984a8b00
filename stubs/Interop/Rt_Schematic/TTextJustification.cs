// Stand-in for the host's interop enum Rt_Schematic.TTextJustification.
namespace Rt_Schematic
{
    public enum TTextJustification
    {
        eTextJustify_TopRight,
        eTextJustify_TopLeft,
        eTextJustify_TopCenter,
        eTextJustify_MiddleRight,
        eTextJustify_MiddleLeft,
        eTextJustify_MiddleCenter,
        eTextJustify_BottomRight,
        eTextJustify_BottomLeft,
        eTextJustify_BottomCenter,
        BottomLeft,
        BottomCenter,
        BottomRight,
        CenterLeft,
        Center,
        CenterRight,
        TopLeft,
        TopCenter,
        TopRight,
        eJustify_BottomLeft,
        eJustify_BottomCenter,
        eJustify_BottomRight,
        eJustify_CenterLeft,
        eJustify_CenterCenter,
        eJustify_CenterRight,
        eJustify_TopLeft,
        eJustify_TopCenter,
        eJustify_TopRight,
        eJustify_Left = eJustify_BottomLeft,
        eJustify_Right = eJustify_BottomRight,
        eCenterLeft = CenterLeft,
        eCenterRight = CenterRight
    }
}
