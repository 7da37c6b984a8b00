// Stand-in for DevExpress.Xpf.Grid.TableView: a grid view that reports cell validation and cell edits.
using System;

namespace DevExpress.Xpf.Grid
{
    public class TableView : DataViewBase
    {
        public event EventHandler<GridCellValidationEventArgs> ValidateCell;

        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
    }
}
