// Stand-in for DevExpress.Xpf.Grid.Native.BandRow: the columns side by side in one row of a band.
using System.Collections.Generic;

namespace DevExpress.Xpf.Grid.Native
{
    public class BandRow
    {
        public List<ColumnBase> Columns { get; } = new List<ColumnBase>();
    }
}
