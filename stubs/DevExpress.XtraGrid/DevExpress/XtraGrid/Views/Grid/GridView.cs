// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView: the way a GridControl shows its rows; it raises the grid's mouse events.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : Component
    {
        public event MouseEventHandler MouseUp;

        public void OnMouseUp(MouseEventArgs e)
        {
            MouseUp?.Invoke(this, e);
        }
    }
}
