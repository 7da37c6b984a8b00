// Stand-in for the host's Melnotro.Controls.GridView.ExGridView: the host's themed grid view.
namespace Melnotro.Controls.GridView
{
    public class ExGridView : DevExpress.XtraGrid.Views.Grid.GridView
    {
    }
}
