// Stand-in for the host's Melnotro.Controls.Wpf.TreeView: the library's styled tree view.
namespace Melnotro.Controls.Wpf
{
    public class TreeView : System.Windows.Controls.TreeView
    {
    }
}
