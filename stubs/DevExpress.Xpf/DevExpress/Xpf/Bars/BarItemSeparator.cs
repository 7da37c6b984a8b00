// Stand-in for DevExpress.Xpf.Bars.BarItemSeparator: a line between menu items.
namespace DevExpress.Xpf.Bars
{
    public class BarItemSeparator : BarItem
    {
    }
}
