/*
 * Passes mouse wheel events from an element up to its logical parent when the element's own scroll
 * viewer cannot scroll vertically, so an enclosing region keeps scrolling. On each
 * PreviewMouseWheel, it looks for the first descendant of the exact Melnotro ScrollViewer type. If
 * that viewer shows a vertical scroll bar, the event is left alone. Otherwise the pointer must lie
 * inside the viewer. The event is then re-raised as a MouseWheel on the sender's parent and the
 * original is marked handled.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using Melnotro.Controls.Wpf;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Behaviors
{
    public class PreventStealingScrollingEventsBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseWheel -= PreviewMouseWheel;
            base.OnDetaching();
        }

        /// <summary>
        /// Depth-first search that matches only the exact type T, so subclasses of T are not found,
        /// and returns the first match in child order.
        /// </summary>
        public static T GetDescendantByType<T>(Visual element) where T : class
        {
            if (element == null)
            {
                return default(T);
            }

            if (element.GetType() == typeof(T))
            {
                return element as T;
            }

            // ApplyTemplate builds a control's template children before they are counted, so
            // descendants of controls not yet templated are still found.
            T foundElement = default(T);
            (element as FrameworkElement)?.ApplyTemplate();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                foundElement = GetDescendantByType<T>(VisualTreeHelper.GetChild(element, i) as Visual);
                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }

        private void PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = GetDescendantByType<Melnotro.Controls.Wpf.ScrollViewer>(AssociatedObject);
            if (scrollViewer != null && scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                return;
            }

            // A negative coordinate means the pointer lies above or left of the scroll viewer, and
            // the event is left to the default handling.
            var pt = e.GetPosition(scrollViewer);
            if (pt.X < 0 || pt.Y < 0)
            {
                return;
            }

            // A point that hits nothing inside the viewer also keeps the default handling.
            if (scrollViewer != null)
            {
                var hitTestResult = VisualTreeHelper.HitTest(scrollViewer, pt);
                if (hitTestResult == null)
                {
                    return;
                }
            }

            (((System.Windows.Controls.Control)sender).Parent as UIElement)?.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent,
                Source = sender
            });

            // The event is marked handled even when the sender has no parent, because the
            // re-raised copy has taken over routing to the parent.
            e.Handled = true;
        }
    }
}
