// Stand-in for DevExpress.Xpf.Grid.HeaderPresenterType: where a dragged header came from.
namespace DevExpress.Xpf.Grid
{
    public enum HeaderPresenterType
    {
        Headers
    }
}
