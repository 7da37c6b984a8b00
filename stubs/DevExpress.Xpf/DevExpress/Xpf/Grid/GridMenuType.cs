// Stand-in for DevExpress.Xpf.Grid.GridMenuType: which part of the grid a context menu is for.
namespace DevExpress.Xpf.Grid
{
    public enum GridMenuType
    {
        None,
        Column,
        Band
    }
}
