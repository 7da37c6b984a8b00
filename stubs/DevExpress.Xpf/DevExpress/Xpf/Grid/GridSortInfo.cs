// Stand-in for DevExpress.Xpf.Grid.GridSortInfo: a sorted column and its place in the sort order.
using System.ComponentModel;

namespace DevExpress.Xpf.Grid
{
    public class GridSortInfo
    {
        public GridSortInfo(string fieldName, ListSortDirection sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; }

        public ListSortDirection SortOrder { get; }

        public int SortIndex { get; set; }
    }
}
