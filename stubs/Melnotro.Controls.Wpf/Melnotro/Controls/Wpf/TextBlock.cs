// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.TextBlock: the plain WPF TextBlock.
namespace Melnotro.Controls.Wpf
{
    public class TextBlock : System.Windows.Controls.TextBlock
    {
        public bool IsSelectable { get; set; }
    }
}
