// Stand-in for DevExpress.Xpf.Grid.GridControl: copies its rows to the clipboard in the mode set.
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataControlBase
    {
        public ClipboardCopyMode ClipboardCopyMode { get; set; }

        public GridSortInfoCollection SortInfo { get; } = new GridSortInfoCollection();

        public event System.EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

        public event System.EventHandler<GridSelectionChangedEventArgs> SelectionChanged;

        public event System.EventHandler<CustomColumnDisplayTextEventArgs> CustomColumnDisplayText;

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public System.Collections.Generic.List<GridSummaryItem> GroupSummary { get; } = new System.Collections.Generic.List<GridSummaryItem>();

        public System.Collections.Generic.List<GridSummaryItem> TotalSummary { get; } = new System.Collections.Generic.List<GridSummaryItem>();

        public MultiSelectMode SelectionMode { get; set; }

        public bool ShowBorder { get; set; }

        public bool EnableSmartColumnsGeneration { get; set; }

        public bool AllowLiveDataShaping { get; set; }

        /// <summary>The selected rows; a row handle is the row's index in ItemsSource.</summary>
        public System.Collections.IList SelectedItems { get; } = new System.Collections.ArrayList();

        public int VisibleRowCount => ItemsSource?.Cast<object>().Count() ?? 0;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;

        public int[] GetSelectedRowHandles() => SelectedItems.Cast<object>().Select(row => ItemsSource.Cast<object>().ToList().IndexOf(row)).ToArray();

        public object GetCellValue(int rowHandle, string fieldName) => GetFieldValue(ItemsSource.Cast<object>().ElementAt(rowHandle), fieldName);

        public object GetCellValue(int rowHandle, GridColumn column) => GetCellValue(rowHandle, column.FieldName);

        public object GetFocusedRowCellValue(string fieldName) => GetFieldValue(CurrentItem, fieldName);

        public void SetCellValue(int rowHandle, string fieldName, object value)
        {
            var row = ItemsSource.Cast<object>().ElementAt(rowHandle);
            if (row is System.Collections.Generic.IDictionary<string, object> fields) fields[fieldName] = value;
            else row.GetType().GetProperty(fieldName).SetValue(row, value);
        }

        public void SortBy(string fieldName) => SortInfo.Assign(new[] { new GridSortInfo(fieldName, System.ComponentModel.ListSortDirection.Ascending) });

        public override void UnselectAll() => SelectedItems.Clear();

        public GridControlBandCollection Bands { get; } = new GridControlBandCollection();

        public event System.EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        private readonly System.Collections.Generic.HashSet<int> expandedMasterRows = new System.Collections.Generic.HashSet<int>();

        public event System.EventHandler<RowEventArgs> MasterRowExpanded;

        public event System.EventHandler<RowEventArgs> MasterRowCollapsed;

        public bool IsMasterRowExpanded(int rowHandle) => expandedMasterRows.Contains(rowHandle);

        public void ExpandMasterRow(int rowHandle)
        {
            if (expandedMasterRows.Add(rowHandle))
                MasterRowExpanded?.Invoke(this, new RowEventArgs(rowHandle, GetRow(rowHandle)));
        }

        public void CollapseMasterRow(int rowHandle)
        {
            if (expandedMasterRows.Remove(rowHandle))
                MasterRowCollapsed?.Invoke(this, new RowEventArgs(rowHandle, GetRow(rowHandle)));
        }

        public object GetRow(int rowHandle) => ItemsSource?.Cast<object>().ElementAtOrDefault(rowHandle);

        /// <summary>The row at an index of ItemsSource; in the stand-in a row handle is that index.</summary>
        public object GetRowByListIndex(int listSourceRowIndex) => GetRow(listSourceRowIndex);

        /// <summary>A data row's handle; the stand-in has no group rows.</summary>
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < VisibleRowCount;

        public void SelectItem(int rowHandle)
        {
            if (IsValidRowHandle(rowHandle))
                SelectedItems.Add(GetRow(rowHandle));
        }

        /// <summary>The focused cell's value: the current column's field of the current row.</summary>
        public object GetFocusedValue() => CurrentColumn == null ? null : GetFieldValue(CurrentItem, CurrentColumn.FieldName);

        public void ClearGrouping()
        {
            foreach (var column in Columns)
                column.GroupIndex = -1;
        }

        public void GroupBy(GridColumn column) => column.GroupIndex = Columns.Max(c => c.GroupIndex) + 1;

        /// <summary>Group rows are drawn expanded; the stand-in draws none.</summary>
        public void ExpandGroupRow(int rowHandle)
        {
        }

        public void ExpandAllGroups()
        {
        }

        public void SetCellValue(int rowHandle, GridColumn column, object value) => SetCellValue(rowHandle, column.FieldName, value);

        /// <summary>
        /// BeginDataUpdate, EndDataUpdate, RefreshRow and RefreshData have empty bodies in this
        /// stub. In DevExpress, the grid holds back updates between BeginDataUpdate and
        /// EndDataUpdate, applies them at EndDataUpdate, and re-reads rows on the refresh calls.
        /// </summary>
        public void BeginDataUpdate()
        {
        }

        public void EndDataUpdate()
        {
        }

        public void RefreshRow(int rowHandle)
        {
        }

        public void RefreshData()
        {
        }

        private static object GetFieldValue(object row, string fieldName) =>
            row is System.Collections.Generic.IDictionary<string, object> fields ? fields[fieldName] : row?.GetType().GetProperty(fieldName)?.GetValue(row);

        public bool IsGroupRowHandle(int rowHandle) => rowHandle < 0 && rowHandle != InvalidRowHandle;

        /// <summary>
        /// This stub copies every row of ItemsSource as its ToString text, one row per line,
        /// whatever is selected. DevExpress instead copies the selected rows or cells as their
        /// displayed cell text.
        /// </summary>
        public void CopyToClipboard()
        {
            if (ClipboardCopyMode == ClipboardCopyMode.None || ItemsSource == null)
                return;
            Clipboard.SetText(string.Join("\r\n", ItemsSource.Cast<object>()));
        }

        public void CopySelectedItemsToClipboard() => Clipboard.SetText(string.Join("\r\n", SelectedItems.Cast<object>()));
    }
}
