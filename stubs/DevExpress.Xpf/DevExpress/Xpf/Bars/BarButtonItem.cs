// Stand-in for DevExpress.Xpf.Bars.BarButtonItem: a menu item that runs its command.
namespace DevExpress.Xpf.Bars
{
    public class BarButtonItem : BarItem
    {
    }
}
