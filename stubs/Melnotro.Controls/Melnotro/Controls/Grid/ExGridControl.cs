// Stand-in for the host's Melnotro.Controls.Grid.ExGridControl: the host's themed grid.
namespace Melnotro.Controls.Grid
{
    public class ExGridControl : DevExpress.XtraGrid.GridControl
    {
    }
}
