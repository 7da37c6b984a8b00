/*
 * Keeps a popup tied to its host window and an optional ScrollViewer. On Loaded it hooks the
 * window's deactivation, move, resize and preview mouse-down events, and the viewer's scroll
 * changes. Unloaded detaches them and clears the load guard. Moves, resizes and scrolls nudge
 * HorizontalOffset so the popup re-places itself. A scroll also closes the popup once the
 * placement target leaves the viewer, and deactivating the window or pressing above or left of the
 * popup closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls
{
    public class PopupEx : Popup
    {
        /// <summary>
        /// Assigning a ScrollViewer subscribes to its scroll changes immediately. Loaded subscribes
        /// again, and the remove-then-add in SubscribeOnScrollEvents keeps that to one handler.
        /// </summary>
        public static readonly DependencyProperty TargetScrollViewerProperty = DependencyProperty.Register("TargetScrollViewer", typeof(ScrollViewer), typeof(PopupEx), new PropertyMetadata(null, OnTargetScrollViewerChanged));

        /// <summary>
        /// Guards OnPopupLoaded, because Loaded can be raised more than once for the same element.
        /// </summary>
        private bool alreadyLoaded;

        /// <summary>
        /// The window found at load time, kept so Unloaded detaches from the same window it
        /// attached to.
        /// </summary>
        private Window parentWindow;

        public PopupEx() 
        {
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private static void OnTargetScrollViewerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PopupEx popup)
            {
                if (e.NewValue is ScrollViewer scrollViewer)
                {
                    popup.SubscribeOnScrollEvents(scrollViewer);
                }
            }
        }

        private void SubscribeOnScrollEvents(ScrollViewer scrollViewer)
        {
            // Removing first keeps repeated calls harmless: the handler is never attached twice to
            // the same viewer.
            scrollViewer.ScrollChanged -= OnParentScrollViewerScrollChanged;
            scrollViewer.ScrollChanged += OnParentScrollViewerScrollChanged;
        }

        private void OnPopupLoaded(object sender, RoutedEventArgs e)
        {
            if(alreadyLoaded)
                return;
            alreadyLoaded = true;
            if (TargetScrollViewer != null)
                SubscribeOnScrollEvents(TargetScrollViewer);

            // GetWindow returns null when the popup is not hosted in a window, and then no window
            // events are hooked.
            parentWindow = Window.GetWindow(this);
            if (parentWindow != null)
            {
                parentWindow.Deactivated += OnParentWindowDeactivated;
                parentWindow.LocationChanged += OnParentWindowChanged;
                parentWindow.SizeChanged += OnParentWindowChanged;
                parentWindow.PreviewMouseDown += OnPreviewMouseDown;
            }
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!IsOpen)
            {
                return;
            }

            // The position is relative to the popup element, so a negative X or Y means the press
            // landed above or left of it.
            Point relativeMousePos = e.GetPosition(this);
            if (relativeMousePos.X < 0 || relativeMousePos.Y < 0)
            {
                IsOpen = false;
            }
        }

        private void OnPopupUnloaded(object sender, RoutedEventArgs e)
        {
            // alreadyLoaded is cleared, so a later Loaded attaches the window and scroll handlers again.
            alreadyLoaded = false;
            if (parentWindow != null)
            {
                parentWindow.Deactivated -= OnParentWindowDeactivated;
                parentWindow.LocationChanged -= OnParentWindowChanged;
                parentWindow.SizeChanged -= OnParentWindowChanged;
                parentWindow.PreviewMouseDown -= OnPreviewMouseDown;
            }

            if (TargetScrollViewer != null)
            {
                TargetScrollViewer.ScrollChanged -= OnParentScrollViewerScrollChanged;
                TargetScrollViewer.SizeChanged -= OnParentScrollViewerSizeChanged;
            }
        }

        private void OnParentScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            OnParentWindowChanged(sender, System.EventArgs.Empty);
        }
        
        private void OnParentScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if(!IsOpen)
                return;

            //HACK - update popup position
            var offset = HorizontalOffset;
            // Bumping the offset by one and restoring it forces the popup to recompute its
            // placement. Setting the unchanged value alone would raise no property change.
            HorizontalOffset = offset + 1;
            HorizontalOffset = offset;

            // A placement target that is not a FrameworkElement, or a missing TargetScrollViewer,
            // counts as not visible and also closes the popup.
            if (!IsFullyOrPartiallyVisible(PlacementTarget as FrameworkElement, TargetScrollViewer))
            {
                IsOpen = false;
            }
        }

        public ScrollViewer TargetScrollViewer
        {
            get => (ScrollViewer)this.GetValue(TargetScrollViewerProperty);
            set => this.SetValue(TargetScrollViewerProperty, value);
        }

        /// <summary>
        /// Bounds are compared in the scroll viewer's coordinates, so child must be a visual
        /// descendant of scrollViewer. A child whose top edge lies above the viewer is rejected
        /// even if its lower part still shows. Otherwise any overlap counts: top 90 and height 20
        /// in a viewer 100 high intersects and returns true.
        /// </summary>
        protected bool IsFullyOrPartiallyVisible(FrameworkElement child, FrameworkElement scrollViewer)
        {
            if(scrollViewer == null || child == null)
                return false;

            Rect childBounds = child.TransformToAncestor(scrollViewer).TransformBounds(new Rect(new Point(0, 0), child.RenderSize));
            
            if (childBounds.Top < 0)
            {
                return false;
            }
            Rect scrollViewerBounds = new Rect(new Point(0, 0), scrollViewer.RenderSize);
            return scrollViewerBounds.IntersectsWith(childBounds);
        }

        private void OnParentWindowChanged(object sender, System.EventArgs e)
        {
            //HACK - update popup position
            var offset = HorizontalOffset;
            HorizontalOffset = offset + 1;
            HorizontalOffset = offset;
        }

        private void OnParentWindowDeactivated(object sender, System.EventArgs e)
        {
            IsOpen = false;
        }
    }
}
