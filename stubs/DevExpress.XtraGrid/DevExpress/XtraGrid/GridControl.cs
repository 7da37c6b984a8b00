// Stand-in for DevExpress.XtraGrid.GridControl: a data-bound grid shown through its main view; here a plain DataGridView.
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private GridView mainView;

        /// <summary>The view hears the grid's mouse.</summary>
        public GridView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                MouseUp += (sender, e) => value.OnMouseUp(e);
            }
        }
    }
}
