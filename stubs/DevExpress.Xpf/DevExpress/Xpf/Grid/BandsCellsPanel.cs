// Stand-in for DevExpress.Xpf.Grid.BandsCellsPanel: the panel that lays out a row's cells.
namespace DevExpress.Xpf.Grid
{
    public class BandsCellsPanel : System.Windows.Controls.Panel
    {
    }
}
