// Stand-in for DevExpress.Xpf.Grid.BaseColumn: a column with its width, place and band row.
using DevExpress.Xpf.Grid.Native;

namespace DevExpress.Xpf.Grid
{
    public class BaseColumn : System.Windows.FrameworkContentElement
    {
        public double Width { get; set; }

        public int VisibleIndex { get; set; }

        internal BandRow BandRow { get; set; }
    }
}
