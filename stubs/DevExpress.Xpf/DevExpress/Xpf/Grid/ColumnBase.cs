// Stand-in for DevExpress.Xpf.Grid.ColumnBase.
namespace DevExpress.Xpf.Grid
{
    public class ColumnBase : BaseColumn
    {
        public string FieldName { get; set; }

        public bool ReadOnly { get; set; }
    }
}
