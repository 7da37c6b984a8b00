// Stand-in for DevExpress.Xpf.Grid.TreeList.TreeListRowData: the data of a tree list row.

namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListRowData : RowData
    {
    }
}
