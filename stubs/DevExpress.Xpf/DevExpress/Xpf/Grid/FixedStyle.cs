// Stand-in for the DevExpress enum DevExpress.Xpf.Grid.FixedStyle: the members callers use.
namespace DevExpress.Xpf.Grid
{
    public enum FixedStyle
    {
        None, Left, Right
    }
}
