// Stand-in for DevExpress.Xpf.Grid.RowControl: the element that shows a row.

namespace DevExpress.Xpf.Grid
{
    public class RowControl : System.Windows.Controls.Control
    {
    }
}
