/*
 * An adorner over a DevExpress tree-list grid marks each visible row whose entry has comment
 * threads with a triangle in its top-left corner. It frames the row of the active thread and shows
 * a one-line thread summary as a tooltip on hover. StartPlacingComment enters a placing mode: the
 * row under the mouse is highlighted and the cursor is swapped, and a left click on that row opens
 * its first thread or creates one with a grid screenshot. Placing mode ends on success, Escape or
 * a non-left click. OnRender reads isPlacingComment, highlightedRow and activeThreadId, so every
 * change to them goes through RefreshVisual to redraw.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Melnotro.ActiveBOM.Server.Comments;
using Melnotro.BOM;
using Melnotro.BOM.Common.UI.Utils;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.DragDropSupport;
using Melnotro.Controls.Wpf.Helpers;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using Rt_Comments.Interfaces;
using Point = System.Windows.Point;
using ScrollViewer = System.Windows.Controls.ScrollViewer;

namespace Melnotro.ActiveBOM.Server.Views {
    public class CommentsGridLayer : Adorner {
        /// <summary>
        /// Holds a low-DPI and a high-DPI variant of the add-comment cursor, each decoded once per
        /// type from embedded bytes; For(AdornedElement) supplies the one shown while placing.
        /// </summary>
        private static readonly DpiDepended<Cursor> AddCommentCursor = new DpiDepended<Cursor>(LoadCursor(Melnotro.BOM.Common.UI.Properties.Resources.addCommentLowDpi),
                                                                                               LoadCursor(Melnotro.BOM.Common.UI.Properties.Resources.addCommentHighDpi));
        /// <summary>
        /// Used both as the popup's offset from its anchor point and as the inset when
        /// MoveMouseCursorInto clamps the cursor.
        /// </summary>
        private static readonly double PopupOffset = 6;
        /// <summary>
        /// At 96 DPI one bitmap pixel equals one device-independent unit, so the screenshot's pixel
        /// size is the grid's ActualWidth and ActualHeight truncated.
        /// </summary>
        private const double ScreenShotBitmapDpi = 96;
        /// <summary>
        /// Leg length of the coloured corner triangle; the clickable corner zone is larger and uses
        /// the full row height instead.
        /// </summary>
        private const double CornerTipSize = 13;

        private readonly SolidColorBrush selectedCommentBrush;
        private readonly SolidColorBrush normalCommentBrush;
        private readonly SolidColorBrush normalResolvedCommentBrush;
        private readonly Pen selectedCommentFramePen;
        private readonly System.Func<ICommentsController> getCommentsController;
        private readonly ToolTip tooltip;
        private bool isPlacingComment;
        /// <summary>
        /// Row under the mouse while placing; OnRender draws it framed even when it has no
        /// comments.
        /// </summary>
        private RowData highlightedRow;
        /// <summary>
        /// Id of the thread whose row is framed and whose tip uses the accent brush; null means
        /// none.
        /// </summary>
        private string activeThreadId;


        public CommentsGridLayer(UIElement adornedElement, System.Func<ICommentsController> getCommentsController)
            : base(adornedElement) {
            var gridControl = adornedElement as GridControl;
            // Only a GridControl is accepted, because every handler below casts AdornedElement to
            // one.
            if (!(adornedElement is GridControl)) {
                throw new System.ArgumentException();
            }
            this.getCommentsController = getCommentsController;

            selectedCommentBrush = ResourceHelper.GetSolidBrushByKey("AccentBrush");
            normalCommentBrush = ResourceHelper.GetSolidBrushByKey("ContentControlBrush");
            normalResolvedCommentBrush = ResourceHelper.GetSolidBrushByKey("PlaceholderBrush");
            // Freezing makes the pen read-only, so it can be reused on every render without change
            // tracking.
            selectedCommentFramePen = (Pen) new Pen(selectedCommentBrush, 1).GetAsFrozen();
            tooltip = new ToolTip();
            // The command runs PlaceComment on the grid's selected item, and it is enabled only
            // under the rules in GetPlaceCommentCommandState.
            PlaceCommentCommand = new DelegateCommand(PlaceComment, GetPlaceCommentCommandState);

            // AddHandler catches ScrollChanged bubbling from the view's inner ScrollViewer;
            // scrolling moves rows, so the tips must be redrawn.
            gridControl.View.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnGridScrollChanged));
            gridControl.QueryCursor += OnGridQueryCursor;
            // The grid's own tooltips are suppressed on both the control and its view, so only the
            // comment tooltip appears.
            gridControl.ToolTipOpening += OnGridControlToolTipOpening;
            gridControl.View.ToolTipOpening += CommentsGridLayer_ToolTipOpening;
            gridControl.MouseEnter += OnGridControlMouseEnter;
            gridControl.PreviewMouseDown += OnAdornedElementPreviewMouseDown;
            gridControl.PreviewMouseMove += OnAdornedElementPreviewMouseMove;
            gridControl.MouseLeave += OnAdornedElementMouseLeave;
            gridControl.PreviewKeyDown += OnAdornedElementPreviewKeyDown;
        }

        public ICommand PlaceCommentCommand { get; }


        /// <summary>
        /// Assumes the grid's view is a TreeListView; any other view type makes this cast throw.
        /// </summary>
        private TreeListView GridView => (TreeListView) (AdornedElement as GridControl)?.View;

        public void ResetActiveThread(bool hidePopup) {
            // Redraws only when a thread was active, which avoids needless adorner-layer updates.
            if (activeThreadId != null) {
                activeThreadId = null;
                RefreshVisual();
            }

            if (hidePopup) {
                this.HidePopups();
            }
        }

        /// <summary>
        /// During placing, a left click on a highlighted commented row calls CommentOn. The click
        /// is consumed only when a thread was opened or created, so a failed creation lets it
        /// through and placing continues. Outside placing, a left click clears the active thread
        /// and closes the popup.
        /// </summary>
        private void OnAdornedElementPreviewMouseDown(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton == MouseButton.Left) {
                if (isPlacingComment) {
                    if (e.ChangedButton != MouseButton.Left) {
                        StopPlacingComment();
                        e.Handled = true;
                        return;
                    }

                    // highlightedRow is kept current by OnAdornedElementPreviewMouseMove, so this
                    // is the row the user last moved over.
                    var entry = highlightedRow?.Row as ICommentedEntry;
                    if (entry != null) {
                        if (CommentOn(entry)) {
                            StopPlacingComment();
                            e.Handled = true;
                        }
                    }
                } else {
                    ResetActiveThread(true);
                    HidePopups();
                }
            } else if (isPlacingComment)
                StopPlacingComment();
        }

        private void OnAdornedElementPreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Escape && isPlacingComment) {
                StopPlacingComment();
                e.Handled = true;
            }
        }

        /// <summary>
        /// A null thread or an empty id clears the highlight and closes the popup. With an explicit
        /// position, the popup opens there at once. Without one, the thread's row is located,
        /// scrolled into view and selected, and the popup is anchored to it.
        /// </summary>
        public void SetActiveThread(ICommentThread thread, bool displayPopup = false, Point? popupSpecificPosition = default) {
            var threadId = thread?.GetThreadId();
            if (threadId != activeThreadId) {
                activeThreadId = threadId;
                RefreshVisual();
            }

            if (!string.IsNullOrEmpty(threadId)) {
                if (displayPopup) {
                    if (popupSpecificPosition.HasValue) {
                        this.ShowPopup(thread, popupSpecificPosition.Value);
                    } else {
                        ICommentedEntry commentedEntry;
                        int gridRowHandle;
                        if (TryGetCommentRow(thread, out commentedEntry, out gridRowHandle)) {
                            // The scroll runs at Render priority, which is higher than the Loaded
                            // priority of the popup call below, so it is processed first.
                            Dispatcher.Invoke(() => GridView.ScrollIntoView(gridRowHandle), System.Windows.Threading.DispatcherPriority.Render);
                        } else {
                            // A handle of -1 makes ShowPopup fall back to the grid's top-right
                            // corner.
                            gridRowHandle = -1;
                        }

                        // The entry can be found even when no node matched, so it is still
                        // selected in that case.
                        if (commentedEntry != null)
                            ((GridControl) AdornedElement).SelectedItem = commentedEntry;
                        // Running at Loaded priority lets pending layout and rendering from the
                        // scroll finish first, so the row element can be looked up by handle.
                        Dispatcher.Invoke(() => ShowPopup(thread, commentedEntry, gridRowHandle), System.Windows.Threading.DispatcherPriority.Loaded);
                    }
                }
            } else {
                HidePopups();
            }
        }

        public void RefreshVisual() {
            // The layer is null when the adorner is not attached, and then nothing is redrawn.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(AdornedElement);
            adornerLayer?.Update();
        }

        public void HidePopups() {
            // Throws InvalidOperationException when the controller delegate returns null or the
            // controller has no service.
            ICommentService commentService = getCommentsController()?.CommentService ?? throw new System.InvalidOperationException("No CommentService available.");
            commentService.CloseActiveCommentThreadPopup();
        }


        public void StartPlacingComment() {
            // A repeated call is ignored, so the cursor is not moved again.
            if (isPlacingComment)
                return;

            // Passing a null thread clears the active frame and closes any open popup before
            // placing starts.
            SetActiveThread(null, false);
            // Pulls the cursor into the visible rows area so the next mouse move can highlight a
            // row.
            MoveMouseCursorInto(GridView.ScrollContentPresenter);
            this.isPlacingComment = true;
        }

        public void StopPlacingComment() {
            isPlacingComment = false;
            // Clearing the highlight also triggers a redraw through SetHighlightedRow.
            this.SetHighlightedRow(null);
        }

        protected override void OnRender(DrawingContext drawingContext) {
            // A null controller counts as commenting disabled, and then nothing is drawn.
            if (getCommentsController()?.GetIsCommentingEnabled() != true)
                return;

            var clipRect = GetBounds(GridView.ScrollContentPresenter);
            // Clipping to the rows area keeps the tips of partly scrolled rows from painting over
            // the headers.
            drawingContext.PushClip(new RectangleGeometry(clipRect));
            try {
                foreach (var rowData in GridView.RootRowsContainer.Items.OfType<RowData>()) {
                    if (!rowData.IsRowVisible)
                        continue;
                    var entry = rowData.Row as ICommentedEntry;
                    if (entry == null)
                        continue;

                    // The highlighted row is drawn as active, so it is framed even when it has no
                    // comments.
                    var isHighlighted = rowData == this.highlightedRow;
                    bool hasComments, isActive, isResolved;
                    hasComments = this.HasComments(entry, out isActive, out isResolved);
                    if (!hasComments && !isHighlighted)
                        continue;

                    var gridRow = (RowControl) GridView.GetRowElementByRowHandle(rowData.RowHandle.Value);
                    this.DrawRowAdorner(drawingContext, gridRow, hasComments, isActive || isHighlighted, isResolved);
                }
            } finally {
                // Matches the PushClip above and runs even if drawing throws.
                drawingContext.Pop();
            }

        }

        /// <summary>
        /// A click inside the corner zone of a commented row opens its first thread with a popup.
        /// The loop returns on the first thread, so rows without threads let the click through.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e) {
            base.OnPreviewMouseLeftButtonDown(e);
            ICommentedEntry entry;
            RowControl gridRow;
            if (TryHitTestRow(e, RowHitTestArea.CornerTip, out entry, out gridRow)) {
                foreach (var thread in entry.GetComments()) {
                    SetActiveThread(thread, true);
                    e.Handled = true;
                    return;
                }
            }
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e) {
            base.OnPreviewMouseMove(e);
            ICommentedEntry item;
            RowControl gridRow;
            string text;
            // Shows a tooltip only when the mouse is inside the corner zone and the first thread
            // produces non-empty text.
            if (TryHitTestRow(e, RowHitTestArea.CornerTip, out item, out gridRow) && TryGetCommentPopupText(item, out text)) {
                this.DisplayCommentTooltip(e, gridRow, text);
            } else {
                this.HideCommentTooltip();
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e) {
            base.OnMouseLeave(e);
            this.HideCommentTooltip();
        }

        /// <summary>
        /// The grid's own mouse move highlights the row under the mouse only while placing. The
        /// tooltip appears over any part of a commented row here, unlike the adorner's handler,
        /// which limits it to the corner zone.
        /// </summary>
        private void OnAdornedElementPreviewMouseMove(object sender, MouseEventArgs e) {
            ICommentedEntry item;
            RowControl gridRow;
            bool hittingRow = TryHitTestRow(e, RowHitTestArea.EntireRow, out item, out gridRow);
            if (this.isPlacingComment && hittingRow) {
                this.SetHighlightedRow(RowData.GetRowData(gridRow));
            } else {
                this.SetHighlightedRow(null);
            }
            string text;
            if (hittingRow && TryGetCommentPopupText(item, out text)) {
                this.DisplayCommentTooltip(e, gridRow, text);
            } else {
                this.HideCommentTooltip();
            }
        }

        protected override void OnQueryCursor(QueryCursorEventArgs e) {
            base.OnQueryCursor(e);

            // Replaces the cursor while placing; OnGridQueryCursor does the same for queries
            // raised by the grid itself.
            if (this.isPlacingComment) {
                e.Cursor = AddCommentCursor.For(AdornedElement);
                e.Handled = true;
            }
        }

        private void OnAdornedElementMouseLeave(object sender, MouseEventArgs e) {
            this.HideCommentTooltip();
        }

        private void OnGridControlToolTipOpening(object sender, ToolTipEventArgs e) {
            e.Handled = true;
        }

        // ReSharper disable once InconsistentNaming
        private void CommentsGridLayer_ToolTipOpening(object sender, ToolTipEventArgs e) {
            e.Handled = true;
        }

        private void OnGridControlMouseEnter(object sender, MouseEventArgs e) {
            // Focusing the grid lets an Escape key reach OnAdornedElementPreviewKeyDown and cancel
            // placing.
            if (this.isPlacingComment && !AdornedElement.IsFocused) {
                AdornedElement.Focus();
            }
        }

        private static Cursor LoadCursor(byte[] bytes) {
            // The stream is disposed once the Cursor has been built from it.
            using (var stream = new MemoryStream(bytes))
                return new Cursor(stream);
        }

        private void OnGridScrollChanged(object sender, ScrollChangedEventArgs e) {
            this.RefreshVisual();
        }

        private void OnGridQueryCursor(object sender, QueryCursorEventArgs e) {
            if (this.isPlacingComment) {
                e.Cursor = AddCommentCursor.For(AdornedElement);
                e.Handled = true;
            }
        }

        /// <summary>
        /// If the entry already has threads, the first one becomes active with a popup and no new
        /// comment is made. Otherwise a new comment is created with a screenshot. Returns false
        /// only when CreateComment yields null, which keeps placing mode on.
        /// </summary>
        private bool CommentOn(ICommentedEntry item) {
            var comments = item.GetComments().ToList();
            if (comments.Count != 0) {
                SetActiveThread(comments[0], true);
                return true;
            }

            var screenShot = MakeScreenShot();
            try
            {
                var comment = item.CreateComment(screenShot);
                if (comment != null)
                {
                    SetActiveThread(comment, true);
                    StopPlacingComment();
                    return true;
                }
            }
            finally
            {
                // The GDI bitmap from MakeScreenShot is freed here even when CreateComment throws
                // or returns null.
                NativeMethods.DeleteObject(screenShot);
            }
            return false;
        }

        /// <summary>
        /// Renders the grid into a premultiplied BGRA bitmap and copies its pixels into a GDI+
        /// bitmap of the matching premultiplied format. It then returns a new HBITMAP, which the
        /// caller must release with DeleteObject. For example, an 800.6 by 400.4 grid yields an 800
        /// by 400 pixel image.
        /// </summary>
        private IntPtr MakeScreenShot() {
            var gridControl = (GridControl) AdornedElement;
            var renderTarget = new RenderTargetBitmap((int) gridControl.ActualWidth,
                                                      (int) gridControl.ActualHeight,
                                                      ScreenShotBitmapDpi,
                                                      ScreenShotBitmapDpi,
                                                      PixelFormats.Pbgra32);
            renderTarget.Render(gridControl);

            using (var wfBitmap = new System.Drawing.Bitmap(renderTarget.PixelWidth, renderTarget.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb)) {
                var wfLockData = wfBitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, wfBitmap.Size),
                                                   System.Drawing.Imaging.ImageLockMode.WriteOnly,
                                                   System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                try {
                    // Int32Rect.Empty copies the whole bitmap into the locked buffer, which holds
                    // Height times Stride bytes.
                    renderTarget.CopyPixels(System.Windows.Int32Rect.Empty, wfLockData.Scan0, wfLockData.Height * wfLockData.Stride, wfLockData.Stride);
                } finally {
                    wfBitmap.UnlockBits(wfLockData);
                }
                // GetHbitmap creates a separate GDI object, so the handle stays valid after the
                // using block disposes the GDI+ bitmap.
                return wfBitmap.GetHbitmap();
            }
        }

        private void SetHighlightedRow(RowData row) {

            // A redraw happens only when the highlighted row actually changes.
            if (row != this.highlightedRow) {
                this.highlightedRow = row;
                this.RefreshVisual();
            }
        }

        /// <summary>
        /// Asks the controller for the thread's entry, then scans GridView.Nodes for a node whose
        /// content equals it and takes that node's row handle. The result is true only when a node
        /// matched. commentedEntry can be non-null even on a false result.
        /// </summary>
        private bool TryGetCommentRow(ICommentThread commentThread, out ICommentedEntry commentedEntry, out int rowHandle) {
            commentedEntry = null;
            rowHandle = -1;
            var commentsController = getCommentsController();
            if (commentsController == null)
                return false;
            if (!commentsController.TryGetCommentedEntry(commentThread, out commentedEntry))
                return false;
            ((GridControl) AdornedElement).SelectedItem = commentThread;
            GridView.AllowScrollToFocusedRow = true;
            foreach (TreeListNode node in GridView.Nodes) {
                if (Equals(node.Content, commentedEntry)) {
                    rowHandle = node.RowHandle;
                    break;
                }
            }
            return rowHandle != -1;
        }

        private enum RowHitTestArea {
            EntireRow,
            CornerTip
        }

        /// <summary>
        /// Returns the first visible, realised commented row whose test passes, using coordinates
        /// relative to that row with exclusive edges. In corner mode, a point to the right of the
        /// indicator column is rejected before any row is checked.
        /// </summary>
        private bool TryHitTestRow(MouseEventArgs args, RowHitTestArea area, out ICommentedEntry entry, out RowControl gridRow) {
            gridRow = null;
            entry = null;
            if (area == RowHitTestArea.CornerTip && args.GetPosition(GridView).X > GridView.IndicatorWidth) {
                return false;
            }

            foreach (var rowData in GridView.RootRowsContainer.Items.OfType<RowData>()) {
                if (!rowData.IsRowVisible)
                    continue;
                var commentedEntry = rowData.Row as ICommentedEntry;
                if (commentedEntry == null)
                    continue;
                var row = (RowControl) GridView.GetRowElementByRowHandle(rowData.RowHandle.Value);
                if (row == null)
                    continue;

                bool checkResult;
                var mouse = args.GetPosition(row);
                switch (area) {
                    case RowHitTestArea.EntireRow:
                        checkResult = mouse.X > 0 && mouse.Y > 0 && mouse.X < row.ActualWidth && mouse.Y < row.ActualHeight;
                        break;
                    case RowHitTestArea.CornerTip:
                        double size = row.ActualHeight;
                        // The zone is the triangle under the diagonal x + y = row height. For a
                        // 20-high row, point (5, 10) sums to 15 and hits, while (12, 10) sums to
                        // 22 and misses.
                        checkResult = mouse.X > 0 && mouse.Y > 0 && mouse.X + mouse.Y < size;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(area), area, null);
                }

                if (!checkResult) continue;
                gridRow = row;
                entry = commentedEntry;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A transparent triangle as large as the row height is drawn under the coloured tip. A
        /// transparent brush is hit-testable in WPF, so the mouse handlers receive events across
        /// the whole corner zone. The tip colour is the accent when active, the placeholder brush
        /// when all threads are resolved, and the content brush otherwise.
        /// </summary>
        private void DrawRowAdorner(DrawingContext drawingContext, RowControl gridRow, bool hasComments, bool active, bool resolved) {
            Rect rowRect = GetBounds(gridRow);

            if (hasComments) {
                DrawCornerTip(drawingContext, rowRect, Brushes.Transparent, rowRect.Height);
                var brush = active ? selectedCommentBrush : (resolved ? normalResolvedCommentBrush : normalCommentBrush);
                DrawCornerTip(drawingContext, rowRect, brush, CornerTipSize);
            }

            if (active) {
                drawingContext.DrawRectangle(null, this.selectedCommentFramePen, rowRect);
            }
        }

        /// <summary>
        /// Draws a filled right triangle with its right angle at the row's top-left corner and both
        /// legs of the given length along the top and left edges.
        /// </summary>
        private void DrawCornerTip(DrawingContext context, Rect rowRect, Brush brush, double size) {
            var geometryStream = new StreamGeometry();
            using (var c = geometryStream.Open()) {
                c.BeginFigure(rowRect.TopLeft, true, true);
                var points = new PointCollection {
                    rowRect.TopLeft + new Vector(size, 0),
                    rowRect.TopLeft + new Vector(0, size)
                };
                c.PolyLineTo(points, true, true);
            }
            // Freezing the geometry makes it immutable before it is handed to the drawing context.
            geometryStream.Freeze();
            context.DrawGeometry(brush, null, geometryStream);
        }

        /// <summary>
        /// Maps the element's corners through screen coordinates into the adorned grid's space,
        /// which is the space this adorner draws in.
        /// </summary>
        private Rect GetBounds(FrameworkElement gridRow) {
            var upperLeft = gridRow.PointToScreen(new Point(0, 0));
            var lowerRight = gridRow.PointToScreen(new Point(gridRow.ActualWidth, gridRow.ActualHeight));
            var upperLeftChart = this.AdornedElement.PointFromScreen(upperLeft);
            var lowerRightChart = this.AdornedElement.PointFromScreen(lowerRight);
            return new Rect(upperLeftChart, lowerRightChart - upperLeftChart);
        }

        /// <summary>
        /// isActive is true when any thread's id equals activeThreadId. isResolved is true only
        /// when threads exist and none has status usOpened; with two threads, one of them usOpened,
        /// it is false. With no threads, all three results are false.
        /// </summary>
        private bool HasComments(ICommentedEntry entry, out bool isActive, out bool isResolved) {
            var hasComments = false;
            var hasActiveComments = false;
            bool hasNotResolvedComments = false;

            foreach (ICommentThread commentThread in entry.GetComments()) {
                hasComments = true;
                if (this.activeThreadId == commentThread.GetThreadId()) {
                    hasActiveComments = true;
                }

                if (commentThread.GetStatus() == TCommentStatus.usOpened) {
                    hasNotResolvedComments = true;
                }
            }

            isActive = hasActiveComments;
            isResolved = hasComments && !hasNotResolvedComments;
            return hasComments;
        }

        private bool TryGetCommentPopupText(ICommentedEntry commentedEntry, out string text) {
            text = null;
            // Only the first thread is summarised; an entry with no threads produces no tooltip.
            var thread = commentedEntry.GetComments().FirstOrDefault();
            if (thread == null) {
                return false;
            }
            text = this.GetPopupString(thread);
            return !string.IsNullOrEmpty(text);
        }

        private void DisplayCommentTooltip(MouseEventArgs mouseEventArgs, RowControl gridRow, string popupText) {

            // While the tooltip is already open for the same row it is not moved, so it stays put
            // as the mouse moves within that row.
            if (tooltip.IsOpen && Equals(tooltip.Tag, gridRow))
                return;

            var gridRowUpperLeft = gridRow.PointToScreen(new Point(0, 0));

            var location = AdornedElement.PointToScreen(mouseEventArgs.GetPosition(AdornedElement));
            // A zero-width rectangle at the mouse's X, spanning the row's height, combined with
            // Top placement puts the tooltip above the row at the mouse position.
            var rect = new Rect(new Point(location.X, gridRowUpperLeft.Y), new Size(0, gridRow.ActualHeight));
            tooltip.Content = popupText;
            tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            tooltip.PlacementRectangle = rect;
            tooltip.IsOpen = true;
            tooltip.Tag = gridRow;
        }

        private void HideCommentTooltip() {
            tooltip.IsOpen = false;
        }

        /// <summary>
        /// An unassigned thread shows its text, or "Open comment" when the text is blank. An
        /// assigned thread shows the assignee, prefixed with the task label when one exists. The
        /// assignee is "You" when its id or global user id matches the current user, compared
        /// without regard to case.
        /// </summary>
        private string GetPopupString(ICommentThread commentThread) {
            string ComposeTaskText(string task, string assignee) {
                return string.IsNullOrWhiteSpace(task)
                           ? $"Assigned to {assignee}"
                           : $"Task {task}, assigned to {assignee}";
            }
            var assignedToId = commentThread.GetAssignedToId();
            if (string.IsNullOrEmpty(assignedToId)) {
                var text = commentThread.GetText();
                if (string.IsNullOrWhiteSpace(text)) {
                    return "Open comment";
                }
                return text;
            }

            var xtaskUuid = commentThread.GetExtraProperty("LwTaskId");
            var xtaskHrId = commentThread.GetExtraProperty("LwTaskHrid");
            // The task label is used only when both extra properties are non-empty, and it is
            // taken from LwTaskHrid.
            var xtask = string.IsNullOrEmpty(xtaskUuid) || string.IsNullOrEmpty(xtaskHrId)
                            ? null
                            : xtaskHrId;

            if (string.Equals(assignedToId, EDP.Utils.GetDXPServerManager()?.GetUserInfo()?.GetGUID(), StringComparison.OrdinalIgnoreCase)) {
                return ComposeTaskText(xtask, "You");
            }

            var assignedTo = commentThread.GetAssignedTo();
            var displayName = assignedTo?.GetGlobalUserId();
            if (!string.IsNullOrEmpty(displayName) &&
                string.Equals(displayName, DXP.GlobalVars.Portal.OperatorGUID(), StringComparison.OrdinalIgnoreCase)) {
                return ComposeTaskText(xtask, "You");
            }

            // For other users the name is "{first} {last}"; a null assignee gives just a space.
            return ComposeTaskText(xtask, $"{assignedTo?.GetFirstName()} {assignedTo?.GetLastName()}");
        }

        private void PlaceComment() {
            // This is the command path: the grid's selected item is commented instead of a clicked
            // row, and the result is not used.
            var commentedEntry = ((GridControl) AdornedElement).SelectedItem as ICommentedEntry;
            if (commentedEntry != null) {
                CommentOn(commentedEntry);
            }
        }

        private bool GetPlaceCommentCommandState() {
            if (getCommentsController()?.GetIsCommentingEnabled() != true)
                return false;
            return ((GridControl) AdornedElement).SelectedItem is ICommentedEntry;
        }

        /// <summary>
        /// Screen coordinates are truncated to whole numbers before they are passed to the service.
        /// </summary>
        private void ShowPopup(ICommentThread commentThread, Point position) {
            ICommentService commentService = getCommentsController()?.CommentService ?? throw new System.InvalidOperationException("No CommentService available.");
            commentService.ShowCommentThreadPopup(commentThread.GetEntityId(), commentThread.GetThreadId(),
                                                  (int) position.X, (int) position.Y);
        }

        private void ShowPopup(ICommentThread commentThread, ICommentedEntry commentedEntry, int gridRowHandle) {
            Point position;
            TPopupHorizontalAlignment alignment;
            string title = null;
            string text = null;
            // A negative handle or an unrealised row leads to the fallback position.
            var gridRow = gridRowHandle >= 0 ? (RowControl) GridView.GetRowElementByRowHandle(gridRowHandle) : null;
            if (gridRow != null) {
                // The anchor is the row's bottom edge at the end of the indicator column, moved 6
                // right and 6 down, with the popup left-aligned to it.
                position = gridRow.PointToScreen(new Point(GridView.ActualIndicatorWidth, gridRow.ActualHeight));
                position.Offset(PopupOffset, PopupOffset);
                alignment = TPopupHorizontalAlignment.Left;
            } else {
                // Without a row, the anchor is the adorner's top-right corner, moved 6 left and 6
                // down, with the popup right-aligned to it.
                position = this.PointToScreen(new Point(GridView.ActualWidth, 0));
                position.Offset(-PopupOffset, PopupOffset);
                alignment = TPopupHorizontalAlignment.Right;
            }
            // PointToScreen gives device pixels, and the service is passed logical units.
            position = DpiHelper.DevicePixelsToLogical(position);
            ICommentService commentService = getCommentsController()?.CommentService ?? throw new System.InvalidOperationException("No CommentService available.");

            // A null entry means the thread's row no longer exists, so the popup gets a title and
            // a text built from the thread's stored Comment, Designator and Quantity parameters.
            if (commentedEntry == null) {
                title = Melnotro.ActiveBOM.Server.Properties.Resources.RowWasRemoved;
                text = string.Format(Melnotro.ActiveBOM.Server.Properties.Resources.ThisRowWasRemovedTooltip,
                                     BomCommentBinding.GetBomParameter(commentThread, "Comment"),
                                     BomCommentBinding.GetBomParameter(commentThread, "Designator"),
                                     BomCommentBinding.GetBomParameter(commentThread, "Quantity"));
            }

            commentService.ShowCommentThreadPopupEx(commentThread.GetEntityId(), commentThread.GetThreadId(),
                                                    (int) position.X, (int) position.Y, alignment, title, text);
        }

        /// <summary>
        /// Clamps the current cursor into the control's screen rectangle inset by PopupOffset,
        /// where the logical size is scaled to device pixels to match PointToScreen. For a control
        /// at screen X 100 with a width of 400, the X range is 106 to 494: a cursor at X 40 moves
        /// to 106, and one at 300 stays.
        /// </summary>
        private void MoveMouseCursorInto(FrameworkElement control) {
            var position = control.PointToScreen(new Point(0, 0));
            var size = DpiHelper.LogicalSizeToDevice(new Size(control.ActualWidth, control.ActualHeight));
            var rect = new Rect(position, size);
            rect.Inflate(-PopupOffset, -PopupOffset);
            NativeMethods.POINT p;
            NativeMethods.GetCursorPos(out p);
            p.X = Math.Max(p.X, (int) rect.Left);
            p.X = Math.Min(p.X, (int) rect.Right);
            p.Y = Math.Max(p.Y, (int) rect.Top);
            p.Y = Math.Min(p.Y, (int) rect.Bottom);
            NativeMethods.SetCursorPos(p.X, p.Y);
        }
    }
}
