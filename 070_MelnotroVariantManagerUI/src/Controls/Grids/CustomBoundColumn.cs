using System.Windows.Controls;

namespace Melnotro.VariantManager.UI.Controls.Grids
{
    /// <summary>
    /// A grid column bound to one option or variant; it keeps its original order and whether it is
    /// pinned at the left of the grid.
    /// </summary>
    public class CustomBoundColumn : DataGridTemplateColumn
    {
        public int OrderIndex { get; set; }

        public bool IsPinned { get; set; }

        public DataGrid GetDataGridOwner => DataGridOwner;
    }
}
