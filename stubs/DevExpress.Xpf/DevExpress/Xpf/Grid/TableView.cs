// Stand-in for DevExpress.Xpf.Grid.TableView: a grid view that reports cell validation and cell edits.
using System;

namespace DevExpress.Xpf.Grid
{
    public class TableView : GridViewBase
    {
        public event EventHandler<GridCellValidationEventArgs> ValidateCell;

        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;

        public event EventHandler<CellValueChangedEventArgs> CellValueChanging;

        public event EventHandler<EditorEventArgs> HiddenEditor;

        public event EventHandler<ShowingEditorEventArgs> ShowingEditor;

        public System.Collections.Generic.List<GridCell> SelectedCells { get; } = new System.Collections.Generic.List<GridCell>();

        public System.Collections.Generic.IList<GridCell> GetSelectedCells() => SelectedCells;

        public bool AllowPerPixelScrolling { get; set; }

        public bool AutoWidth { get; set; }

        public bool AllowEditing { get; set; }

        public bool IsColumnMenuEnabled { get; set; }

        public bool IsRowCellMenuEnabled { get; set; }

        public bool ShowGroupPanel { get; set; }

        public bool ShowTotalSummary { get; set; }

        public GridViewNavigationStyle NavigationStyle { get; set; }

        public UseLightweightTemplates UseLightweightTemplates { get; set; }

        public GroupSummaryDisplayMode GroupSummaryDisplayMode { get; set; }
    }
}
