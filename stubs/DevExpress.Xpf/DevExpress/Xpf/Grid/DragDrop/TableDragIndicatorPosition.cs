// Stand-in for DevExpress.Xpf.Grid.DragDrop.TableDragIndicatorPosition.
namespace DevExpress.Xpf.Grid.DragDrop
{
    public enum TableDragIndicatorPosition
    {
        None,
        Top,
        Bottom,
        InRow
    }
}
