// Stand-in for DevExpress.Xpf.Grid.RowHandle: a row's handle in its view.

namespace DevExpress.Xpf.Grid
{
    public class RowHandle
    {
        public RowHandle(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }
}
