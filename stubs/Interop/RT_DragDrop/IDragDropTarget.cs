// Stand-in for the host's interop interface RT_DragDrop.IDragDropTarget.
namespace RT_DragDrop
{
    public interface IDragDropTarget
    {
        void HandleDragOver(IDragDropObject argDragDropInfo);
        void HandleDragDrop(IDragDropObject argDragDropInfo);
        void HandleDragEnter(IDragDropObject argDragDropInfo);
        void HandleDragLeave(IDragDropObject argDragDropInfo);
        bool HandleKeyPress(IDragDropObject argDragDropInfo, int argKey, rt_basic.TShiftState argShift);
        void HandleDragPaint(IDragDropObject argDragDropInfo, rt_basic.TMsg argMsg);
    }
}
