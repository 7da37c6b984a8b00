// Stand-in for the host's interop enum Rt_Schematic.TTextJustification.
namespace Rt_Schematic
{
    public enum TTextJustification
    {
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
        eJustify_TopRight
    }
}
