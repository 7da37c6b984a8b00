// Stand-in for DevExpress.Xpf.Grid.DragDrop.GridDragDropManager: drags rows between grids, showing a drop marker.
using System;
using System.Windows;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class GridDragDropManager : DataViewDragDropManager
    {
        public event EventHandler<DragLeaveEventArgs> DragLeave;

        public event EventHandler<GridDropEventArgs> Drop;

        public event EventHandler<GridStartDragEventArgs> StartDrag;

        public event EventHandler<GridDragOverEventArgs> DragOver;

        public event EventHandler<GridDroppedEventArgs> Dropped;

        public TableDropMarkerControl MarkerControl { get; set; }

        public bool IsDropMarkerVisible { get; set; } = true;

        /// <summary>Drops the source manager's dragged rows here, as the grid does at the end of a drag.</summary>
        public void OnDrop(GridDragDropManager sourceManager) => Drop?.Invoke(this, new GridDropEventArgs(this, sourceManager));

        public void OnDragLeave() => DragLeave?.Invoke(this, new DragLeaveEventArgs());

        public ISupportDragDrop GetDragSource() => CreateDragSource(this);

        /// <summary>
        /// This stub ignores the element and draws nothing. It only makes the marker once and
        /// stores the indicator position, whereas DevExpress places the drop marker next to that
        /// element.
        /// </summary>
        public virtual void ShowDropMarker(UIElement element, TableDragIndicatorPosition dragIndicatorPosition)
        {
            MarkerControl = MarkerControl ?? CreateDropMarkerControl();
            MarkerControl.DragIndicatorPosition = dragIndicatorPosition;
        }

        protected virtual bool CanShowDropMarker() => IsDropMarkerVisible;

        protected virtual void HideDropMarker() => MarkerControl = null;

        protected virtual TableDropMarkerControl CreateDropMarkerControl() => new TableDropMarkerControl();

        protected virtual ISupportDragDrop CreateDragSource(DataViewDragDropManager dataViewDragDropManager) => new GridDragSource(dataViewDragDropManager);
    }
}
