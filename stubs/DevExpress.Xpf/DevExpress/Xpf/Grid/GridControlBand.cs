// Stand-in for DevExpress.Xpf.Grid.GridControlBand: a band of the grid control.
namespace DevExpress.Xpf.Grid
{
    public class GridControlBand : BandBase
    {
    }
}
