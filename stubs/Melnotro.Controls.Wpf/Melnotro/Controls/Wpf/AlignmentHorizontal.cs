// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.AlignmentHorizontal: the text editor's horizontal alignment.
namespace Melnotro.Controls.Wpf
{
    public enum AlignmentHorizontal
    {
        Default,
        Left,
        Center,
        Right,
        Stretch
    }
}
