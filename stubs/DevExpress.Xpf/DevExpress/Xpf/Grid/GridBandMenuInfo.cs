// Stand-in for DevExpress.Xpf.Grid.GridBandMenuInfo: the band a grid's context menu was opened on.
namespace DevExpress.Xpf.Grid
{
    public class GridBandMenuInfo : GridMenuInfo
    {
        public GridControlBand Band { get; set; }
    }
}
