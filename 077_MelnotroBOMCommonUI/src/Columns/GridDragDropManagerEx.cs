/*
 * Extends the DevExpress grid drag-and-drop manager for moving rows between grids. A drop onto
 * another grid appends the dragged rows to that grid's list. When AllowDragRemove is set, a drop
 * on empty space removes the rows from the grid they came from. The drop marker is drawn through
 * an adorner over the hovered element; ShowDropMarker and HideDropMarker share the adorner and
 * adornerLayer fields, and the Drop and DragLeave handlers hide the marker once a drag ends or
 * leaves.
 */
using System.Collections;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;

namespace Melnotro.BOM.Common.UI.Columns
{
    internal class GridDragDropManagerEx : GridDragDropManager
    {
        private class GridDragSourceEx : GridDragSource, ISupportDragDrop
        {
            public GridDragSourceEx(DragDropManagerBase dragDropManager)
                : base(dragDropManager)
            {
            }

           /// <summary>
           /// Empty space only gets a drop target when AllowDragRemove is set; otherwise null is
           /// returned.
           /// </summary>
           IDropTarget ISupportDragDrop.CreateEmptyDropTarget()
            {
                if (((GridDragDropManagerEx)this.dragDropManager).AllowDragRemove)
                {
                    return new EmptyDropTarget((GridDragDropManager)this.dragDropManager);
                }
                return null;
            }
        }

        private class EmptyDropTarget : IDropTarget
        {
            private readonly GridDragDropManager dragManager;

            public EmptyDropTarget(GridDragDropManager manager)
            {
                this.dragManager = manager;
            }

            public void Drop(UIElement source, Point pt)
            {
                // Deletion works by removing each dragged row from the list behind the grid the
                // drag started from; a grid whose ItemsSource is not an IList keeps its rows.
                var listSource = (((GridControl)source).ItemsSource as IList);
                if (listSource == null)
                {
                    return;
                }
                foreach (var item in dragManager.DraggingRows)
                {
                    listSource.Remove(item);
                }
            }

            public void OnDragLeave()
            {
            }

            public void OnDragOver(UIElement source, Point pt)
            {
            }
        }

        // Attachemt to a grid by
        //  <dxg:GridControl.DragDropManager>
        //      <gdd:GridDragDropManagerEx DropMarkerControl = "{StaticResource dragIndicator}" AllowDragRemove="True" />
        //  </dxg:GridControl.DragDropManager>

        public static readonly DependencyProperty AllowDragRemoveProperty
           = DependencyProperty.Register(nameof(AllowDragRemove), typeof(bool)
              , typeof(GridDragDropManagerEx), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false through the property metadata, so removal by dragging out has to be
        /// switched on, for example in XAML.
        /// </summary>
        public bool AllowDragRemove
        {
            get { return (bool)this.GetValue(AllowDragRemoveProperty); }
            set { this.SetValue(AllowDragRemoveProperty, value); }
        }

        /// <summary>
        /// Maps onto the base MarkerControl so the marker can be set from XAML; HideDropMarker
        /// later clears it.
        /// </summary>
        public TableDropMarkerControl DropMarkerControl
        {
            get { return MarkerControl; }
            set { MarkerControl = value; }
        }

        private AdornerContainer adorner;
        private AdornerLayer adornerLayer;

        /// <summary>
        /// These subscriptions remove the adorner after every drop and whenever the drag leaves the
        /// grid.
        /// </summary>
        public GridDragDropManagerEx()
        {
            this.DragLeave += OnDragLeave;
            this.Drop += OnDrop;
        }

        /// <summary>
        /// Adds every dragged row to the target grid's list. The cast throws if that ItemsSource is
        /// not an IList. Marking the event handled skips the stock drop handling; a drop on the grid
        /// the rows came from is left to it.
        /// </summary>
        private void OnDrop(object sender, GridDropEventArgs e)
        {
            if (e.SourceManager == e.Manager)
            {
                this.HideDropMarker();
                return;
            }
            foreach (var dragItem in e.SourceManager.DraggingRows)
            {
                ((IList)e.Manager.View.DataControl.ItemsSource).Add(dragItem);
            }
            e.Handled = true;
            this.HideDropMarker();
        }

        private void OnDragLeave(object sender, DragLeaveEventArgs e)
        {
            this.HideDropMarker();
        }

        #region clear marks and arrows

        /// <summary>
        /// Exposes the protected HideDropMarker to code outside the manager's class hierarchy.
        /// </summary>
        public void HideDropMarkerPublic()
        {
            HideDropMarker();
        }

        public override void ShowDropMarker(UIElement element, TableDragIndicatorPosition dragIndicatorPosition)
        {
            var needMakerVis = dragIndicatorPosition == TableDragIndicatorPosition.Bottom
                || dragIndicatorPosition == TableDragIndicatorPosition.Top;
            // Because CanShowDropMarker always returns false, only the Top and Bottom positions
            // get past here; any other position returns and leaves the current marker in place.
            if (!needMakerVis && (!IsDropMarkerVisible || !CanShowDropMarker()))
            {
                return;
            }
            // HideDropMarker resets adorner to null, so a new adorner is built below whenever
            // element is not null.
            HideDropMarker();
            if (DropMarkerControl == null)
            {
                DropMarkerControl = CreateDropMarkerControl();
            }
            if (adorner == null || adorner.AdornedElement != element)
            {
                if (element != null)
                {
                    // The marker sits in the element's adorner layer, so it draws above the
                    // element instead of inside its visual tree.
                    adorner = new MyAdorner(element, DropMarkerControl);
                    adornerLayer = AdornerLayer.GetAdornerLayer(element);
                    adornerLayer.Add(adorner);
                }
            }
            DropMarkerControl.DragIndicatorPosition = dragIndicatorPosition;
        }

        private class MyAdorner : AdornerContainer
        {
            public MyAdorner(UIElement adornedElement, UIElement child)
                : base(adornedElement, child)
            {
                // Hit testing is off so the marker never takes mouse input from the grid during
                // the drag.
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                // base render INTENTIONALLY NOT CALLED
                // there is the line with highlight
                // need BottomContainer, but it is IME level
            }
        }

        protected override bool CanShowDropMarker()
        {
            return false;
        }

        protected override void HideDropMarker()
        {
            if (adorner != null)
            {
                // Clearing DropMarkerControl as well means the next ShowDropMarker builds a new
                // control through CreateDropMarkerControl.
                adornerLayer.Remove(adorner);
                adorner = null;
                adornerLayer = null;
                DropMarkerControl = null;
            }
        }

        protected override TableDropMarkerControl CreateDropMarkerControl()
        {
            // Not hit-test visible, matching the adorner, so the drag passes through the marker.
            return new TableDropMarkerControl() { IsHitTestVisible = false };
        }

        protected override ISupportDragDrop CreateDragSource(DataViewDragDropManager dataViewDragDropManager)
        {
            // Supplies GridDragSourceEx so the empty-space drop target follows AllowDragRemove.
            return new GridDragSourceEx(dataViewDragDropManager);
        }
        #endregion
    }
}
