/*
 * List view that filters its generated item containers by SearchText. Setting the property runs
 * Search. Search first clears highlighting and makes every container visible. If the text is not
 * empty, it then hides each container where FilterWithHighlight returns no items among its
 * searchable descendants. Items that have no generated container are not touched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Controls.Wpf;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews
{
    public class ListViewEx : Melnotro.Controls.Wpf.ListView
    {
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(ListViewEx), new PropertyMetadata(null, OnSearchTextChanged));

        private static void OnSearchTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ListViewEx listView)
            {
                // A null value is passed on as null, which only resets visibility and
                // highlighting.
                listView.Search(e.NewValue?.ToString());
            }
        }

        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        public bool Search(string searchText)
        {
            var container = GetListItems();

            foreach (var containerItem in container)
            {
                var childrenItems = new List<FrameworkElement>();
                childrenItems.AddRange(containerItem.FindVisualChildren<FrameworkElement>(PanelProperties.ElementSearchable, PanelProperties.AcceptElementChildrenWhileTraversingVisualTree).ToList());
                childrenItems.ClearHighlighting();

                containerItem.Visibility = Visibility.Visible;
                // A layout pass runs after each container is made visible, so it is measured
                // before the filtering pass below.
                this.UpdateLayout();
            }

            if (!string.IsNullOrEmpty(searchText))
            {
                foreach (var containerItem in container)
                {
                    var childrenItems = new List<FrameworkElement>();
                    childrenItems.AddRange(containerItem.FindVisualChildren<FrameworkElement>(PanelProperties.ElementSearchable, PanelProperties.AcceptElementChildrenWhileTraversingVisualTree).ToList());
                    // Highlighting is cleared again for each container before filtering.
                    childrenItems.ClearHighlighting();

                    var itemsWithHighlight = childrenItems.FilterWithHighlight(searchText);
                    if (itemsWithHighlight.Count == 0)
                    {
                        containerItem.Visibility = Visibility.Collapsed;
                    }
                }
            }

            // The method returns true in every case.
            return true;
        }

        private List<UIElement> GetListItems()
        {
            var elements = new List<UIElement>();
            foreach (var data in Items)
            {
                // ContainerFromItem gives no container for items that have none generated, so
                // those items are skipped.
                if (ItemContainerGenerator.ContainerFromItem(data) is UIElement container)
                {
                    elements.Add(container);
                }
            }

            return elements;
        }
    }
}
