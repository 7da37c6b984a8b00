// Stand-in for DevExpress.Xpf.Grid.CellsControl: the control that holds a row's cells.
namespace DevExpress.Xpf.Grid
{
    public class CellsControl : System.Windows.Controls.Control
    {
    }
}
