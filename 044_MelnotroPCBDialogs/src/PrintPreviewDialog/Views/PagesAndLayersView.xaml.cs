/*
 * Code-behind for the pages-and-layers view that adjusts focus and mouse handling for its editors
 * and lists. Text boxes take focus when they become visible. Mouse-wheel input over a list is also
 * passed to the list's visual parent. A mouse press selects and focuses the row under the pointer
 * unless the press came from inside a popup.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.Common.Dialogs.FabricationDialog.Helpers;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews;
using TextBox = System.Windows.Controls.TextBox;
using ListViewItem = System.Windows.Controls.ListViewItem;
using Popup = System.Windows.Controls.Primitives.Popup;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Views
{
    public partial class PagesAndLayersView
    {
        public PagesAndLayersView()
        {
            InitializeComponent();
        }

        private void NameTextBoxVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only on becoming visible; selecting all the text lets typing replace the
            // current name at once.
            if (sender is TextBox textBox && (bool)e.NewValue)
            {
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        private void TextBoxSearchVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is TextBoxSearch textBoxSearch && (bool)e.NewValue)
            {
                textBoxSearch.Focus();
            }
        }
    
        private void OnLayersPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is ListView listView)
            {
                if (VisualTreeHelper.GetParent(listView) is UIElement parentElement)
                {
                    Point p = e.GetPosition(listView);
                    // Positions left of or above the list's top-left corner are outside it, so the
                    // wheel is not forwarded.
                    if (p.X < 0.0 || p.Y < 0.0)
                        return;

                    HitTestResult result = VisualTreeHelper.HitTest(listView, p);
                    if (result == null)
                        return;

                    // A new event with the same device, time and delta is raised on the parent, so
                    // the parent also receives the wheel input from the list.
                    MouseWheelEventArgs newEventArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent };
                    parentElement.RaiseEvent(newEventArgs);
                } 
            }
        }

        /// <summary>
        /// Walks up the visual tree starting from the element's parent, not the element itself.
        /// Returns the logical parent of the first visual ancestor whose logical parent is a T, or
        /// null when there is none or the element is null.
        /// </summary>
        private DependencyObject GetRoot<T>(DependencyObject element)
        {
            if (element == null)
                return null;

            for (DependencyObject dep = VisualTreeHelper.GetParent(element); dep != null; dep = VisualTreeHelper.GetParent(dep))
            {
                DependencyObject dep2 = LogicalTreeHelper.GetParent(dep);
                if (dep2 is T)
                    return dep2;
            }

            return null;
        }

        private void OnLayersPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Presses that land inside a popup are left alone, so the popup's own controls
                // keep handling them.
                if (GetRoot<Popup>(e.Device.Target as DependencyObject) != null)
                    return;

                if (sender is ListView listView)
                {
                    Point p = e.GetPosition(listView);
                    HitTestResult result = VisualTreeHelper.HitTest(listView, p);

                    DependencyObject vsHit = result?.VisualHit;

                    if (vsHit != null)
                    {
                        // The tree list selects the hit row's Node, while any other list selects
                        // the hit row's DataContext; in both cases a press that hits no row
                        // changes nothing.
                        switch (listView)
                        {
                            case LayersTreeListView layersTreeListView:
                                TreeListViewItem treeListItem = vsHit.FindParentObject<TreeListViewItem>();
                                if (treeListItem == null)
                                    return;

                                layersTreeListView.SelectedItem = treeListItem.Node;
                                treeListItem.Focus();
                                break;
                            default:
                                ListViewItem item = vsHit.FindParentObject<ListViewItem>();
                                if (item == null)
                                    return;

                                listView.SelectedItem = item.DataContext;
                                item.Focus();
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
