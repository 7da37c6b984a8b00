// Stand-in for DevExpress.Xpf.Grid.DragDrop.DropTargetType: where dragged rows land beside the target row.
namespace DevExpress.Xpf.Grid.DragDrop
{
    public enum DropTargetType
    {
        None,
        BeforeTargetRow,
        AfterTargetRow
    }
}
