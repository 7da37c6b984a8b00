// Stand-in for DevExpress.Xpf.Core.ISupportDragDrop: a drag source.
namespace DevExpress.Xpf.Core
{
    public interface ISupportDragDrop
    {
        IDropTarget CreateEmptyDropTarget();
    }
}
