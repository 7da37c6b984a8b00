using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core.Native;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Behaviors
{
    public class ListViewFocusBehaviour
    {
        // Selects the focused item in the ListView on GotFocus
        public static readonly DependencyProperty SelectListViewItemOnFocusProperty =
            DependencyProperty.RegisterAttached("SelectListViewItemOnFocus", typeof(bool), typeof(ListViewFocusBehaviour),
                new UIPropertyMetadata(false, OnSelectListViewItemOnFocusPropertyChanged));

        public static bool GetSelectListViewItemOnFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(SelectListViewItemOnFocusProperty);
        }

        public static void SetSelectListViewItemOnFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(SelectListViewItemOnFocusProperty, value);
        }

        /// <summary>
        /// Only called when the value actually changes, so each switch to true adds the handler
        /// once and each switch to false removes it. Elements that are not FrameworkElements are
        /// ignored.
        /// </summary>
        private static void OnSelectListViewItemOnFocusPropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs args)
        {
            if (dpo is FrameworkElement element)
            {
                bool newValue = (bool)args.NewValue;

                if (newValue == true)
                {
                    element.GotFocus += OnListViewGotKeyboardFocus;
                }
                else
                {
                    element.GotFocus -= OnListViewGotKeyboardFocus;
                }
            }
        }

        // Handles the GotFocus event on a ListView.
        private static void OnListViewGotKeyboardFocus(object sender, RoutedEventArgs e)
        {
            // The search starts at the element that took focus, not at sender, the element
            // carrying the attached property; focus on an element outside the visual tree leaves
            // the selection unchanged.
            if (e.OriginalSource is not DependencyObject source || source is not Visual)
                return;

            // Navigate up the visual tree to find the first ancestor that is a ListViewItem
            while (source != null && source is not ListViewItem)
                source = VisualTreeHelper.GetParent(source);

            // With no ListViewItem at or above that element, the selection stays unchanged.
            if (source == null)
                return;

            // The loop only stops on a ListViewItem or null, so this cast cannot fail.
            var item = (ListViewItem)source;

            ListView listViewModel = LayoutHelper.FindParentObject<ListView>(source);

            // The owning list's SelectedItem and the row's IsSelected are both set.
            listViewModel.SelectedItem = item.DataContext;
            item.IsSelected = true;
        }


        // Prevents selection changes when using the mouse
        public static readonly DependencyProperty SuppressMouseEventsProperty = DependencyProperty.RegisterAttached("SuppressMouseEvents", typeof(bool),
            typeof(ListViewFocusBehaviour), new UIPropertyMetadata(false, OnSuppressMouseEventsPropertyChanged));

        /// <summary>
        /// Each MouseDown is marked handled, so handlers further up the tree skip it unless they
        /// were registered for handled events.
        /// </summary>
        static void OnSuppressMouseEventsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element)
                element.MouseDown += (sender, args) => args.Handled = true;
        }

        public static bool GetSuppressMouseEvents(DependencyObject obj)
        {
            return (bool)obj.GetValue(SuppressMouseEventsProperty);
        }

        public static void SetSuppressMouseEvents(DependencyObject obj, bool value)
        {
            obj.SetValue(SuppressMouseEventsProperty, value);
        }
    }
}
