// Stand-in for DevExpress.Xpf.Grid.BandBase: a band of a banded grid view, which groups columns under one header.
namespace DevExpress.Xpf.Grid
{
    public class BandBase : BaseColumn
    {
        public bool Visible { get; set; } = true;

        public object Header { get; set; }
    }
}
