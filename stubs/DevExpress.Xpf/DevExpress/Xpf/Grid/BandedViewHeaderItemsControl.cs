// Stand-in for DevExpress.Xpf.Grid.BandedViewHeaderItemsControl: the items control that holds the column headers of a band.
namespace DevExpress.Xpf.Grid
{
    public class BandedViewHeaderItemsControl : System.Windows.Controls.ItemsControl
    {
    }
}
