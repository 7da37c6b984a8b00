// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.AlignmentVertical: the text editor's vertical alignment.
namespace Melnotro.Controls.Wpf
{
    public enum AlignmentVertical
    {
        Default,
        Top,
        Center,
        Middle,
        Bottom,
        Stretch
    }
}
