// Stand-in for DevExpress.Xpf.Grid.BandsColumnHeadersPanel: the panel that lays out a banded view's column headers side by side.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class BandsColumnHeadersPanel : StackPanel
    {
        public BandsColumnHeadersPanel()
        {
            Orientation = Orientation.Horizontal;
        }
    }
}
