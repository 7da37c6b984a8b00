// Stand-in for DevExpress.Xpf.Grid.Native.MouseMoveSelectionNone: a mouse drag that selects nothing.
namespace DevExpress.Xpf.Grid.Native
{
    public class MouseMoveSelectionNone : MouseMoveSelectionBase
    {
        public static readonly MouseMoveSelectionNone Instance = new MouseMoveSelectionNone();
    }
}
