// Stand-in for DevExpress.Xpf.Grid.Native.MouseMoveSelectionBase: how a mouse drag selects rows or cells.
namespace DevExpress.Xpf.Grid.Native
{
    public class MouseMoveSelectionBase
    {
    }
}
