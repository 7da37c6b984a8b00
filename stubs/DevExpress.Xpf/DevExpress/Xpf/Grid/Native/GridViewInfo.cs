// Stand-in for DevExpress.Xpf.Grid.Native.GridViewInfo: what a layout calculator lays out.
namespace DevExpress.Xpf.Grid.Native
{
    public class GridViewInfo
    {
    }
}
