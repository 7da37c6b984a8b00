// Stand-in for DevExpress.XtraTreeList.Columns.TreeListColumn: a column of a tree list.
namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string Caption { get; set; }
    }
}
