// Stand-in for DevExpress.Xpf.Grid.BandBase: a band of a banded grid view, which groups columns under one header.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class BandBase : FrameworkContentElement
    {
        public bool Visible { get; set; } = true;

        public int VisibleIndex { get; set; }
    }
}
