// Stand-in for DevExpress.Xpf.Grid.GridColumn: a grid column bound to a row field.
using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn : ColumnBase
    {
        public object Header { get; set; }

        public object HeaderCaption => Header ?? FieldName;

        public int GroupIndex { get; set; } = -1;

        /// <summary>The band that holds the column.</summary>
        public GridControlBand ParentBand { get; set; }

        public ColumnSortMode SortMode { get; set; }

        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }

        public FixedStyle Fixed { get; set; }

        public BaseEditSettings EditSettings { get; set; }

        public DataTemplate CellTemplate { get; set; }
    }
}
