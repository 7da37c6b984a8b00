using DevExpress.Xpf.Grid;
using GridFocusedRowChangingArgs = DevExpress.Xpf.Grid.GridFocusedRowChangingArgs;

using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// "FocusedRowChanging" grid handling event data wrapper.
/// </summary>
public class GridFocusingRowData
{
    /// <summary>
    /// Wraps the grid's focused-row-changing args and the view that raised them.
    /// </summary>
    private readonly TableView tableView;
    private readonly GridFocusedRowChangingArgs focusedRowChanging;
        
    public GridFocusingRowData(TableView tableView, bool isGroupRow, GridFocusedRowChangingArgs focusedRowChanging)
    {
        IsGroupRow = isGroupRow;
        this.focusedRowChanging = focusedRowChanging;
        this.tableView = tableView;
    }

    /// <summary>
    /// True if row is invalid
    /// </summary>
    public bool InvalidRowIndex => Equals(NewRowHandle, -1);
        
    /// <summary>
    /// True if row is invalid
    /// </summary>
    public bool InvalidRowHandle => Equals(NewRowHandle, DevExpress.Xpf.Grid.DataControlBase.InvalidRowHandle);
        
    /// <summary>
    /// True if row is "GroupRow"
    /// </summary>
    public bool IsGroupRow { get; }

    /// <summary>
    /// New row data.
    /// Depends upon column "ShowGroupedColumns" - whether the column displayed in column chooser.
    /// </summary>
    public object NewRowData => focusedRowChanging?.NewRowData;
        
    /// <summary>
    /// Old row data.
    /// Depends upon column "ShowGroupedColumns" - whether the column displayed in column chooser.
    /// </summary>
    public object OldRowData => focusedRowChanging?.OldRowData;

    /// <summary>
    /// New row handle
    /// </summary>
    public int? NewRowHandle => focusedRowChanging?.NewRowHandle;

    /// <summary>
    /// Old row handle
    /// </summary>
    public int? OldRowHandle => focusedRowChanging?.OldRowHandle;

    /// <summary>
    /// Uses to prevent focus row
    /// </summary>
    public void PerventFocusRow()
    {
        // Unlike the getters, this throws if the args were null.
        focusedRowChanging.Cancel = true;
    }

    /// <summary>
    /// Uses to select first grid row
    /// </summary>
    public void SelectFirstRow()
    {
        // Handle 0 is the first row handle, which is not necessarily the first visible row once
        // the grid is grouped.
        tableView.FocusedRowHandle = 0;
    }
}
