// Stand-in for the host's Melnotro.Controls.Wpf.AlignmentPoly: the nine anchors of its alignment picker.
namespace Melnotro.Controls.Wpf
{
    public enum AlignmentPoly
    {
        None,
        BottomLeft,
        BottomCenter,
        BottomRight,
        CenterLeft,
        CenterCenter,
        CenterRight,
        TopLeft,
        TopCenter,
        TopRight
    }
}
