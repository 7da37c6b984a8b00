// Stand-in for DevExpress.Xpf.Grid.DragDrop.GridDragSource: the rows of a grid as a drag source.
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class GridDragSource : ISupportDragDrop
    {
        protected readonly DragDropManagerBase dragDropManager;

        public GridDragSource(DragDropManagerBase dragDropManager)
        {
            this.dragDropManager = dragDropManager;
        }

        public virtual IDropTarget CreateEmptyDropTarget() => null;
    }
}
