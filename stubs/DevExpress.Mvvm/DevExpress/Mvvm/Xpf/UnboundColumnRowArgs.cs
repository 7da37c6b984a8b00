// Stand-in for DevExpress.Mvvm.Xpf.UnboundColumnRowArgs: the grid asks for (or hands back) one unbound cell of a source row.
namespace DevExpress.Mvvm.Xpf
{
    public class UnboundColumnRowArgs
    {
        public UnboundColumnRowArgs(int sourceIndex, string fieldName, bool isGetData, object value = null)
        {
            SourceIndex = sourceIndex;
            FieldName = fieldName;
            IsGetData = isGetData;
            Value = value;
        }

        public int SourceIndex { get; }

        public string FieldName { get; }

        public bool IsGetData { get; }

        public object Value { get; set; }
    }
}
