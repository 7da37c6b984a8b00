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
        TopRight
    }
}
