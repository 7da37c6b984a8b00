// Stand-in for DevExpress.Xpf.Grid.RowsContainer: the rows a view has made.
using System.Collections.Generic;

namespace DevExpress.Xpf.Grid
{
    public class RowsContainer
    {
        public List<RowData> Items { get; } = new List<RowData>();
    }
}
