/*
 * Wraps one or more result tables in a WPF tab. With no header lines and at most one table, the
 * tab holds a single ResultTableComponent directly. Otherwise a scroll viewer holds the header
 * labels and one group box for each table that has content, and no tab is made when nothing was
 * added. Each ResultTableComponent is bound by calling Init on the view model set as its
 * DataContext.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PDNAnalyzer.WPF.ElementControl.ResultTableComponent;
using Melnotro.Controls.Wpf;
using TabItem = System.Windows.Controls.TabItem;
using Point = System.Windows.Point;
using ScrollViewer = Melnotro.Controls.Wpf.ScrollViewer;
using TextBlock = Melnotro.Controls.Wpf.TextBlock;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    public static class ResultTableToWPFTabItem
    {
        /// <summary>
        /// Returns null only on the multi-table path, when there are no header lines and every
        /// table is empty.
        /// </summary>
        public static TabItem ConvertToWPFTabItem(string tabName, List<KeyValuePair<string, string>> header, params ResultTable[] tables)
        {
            if (IsSingleTable(header, tables))
                return CreateTabWithSingleTable(tabName, tables[0]);

            ScrollViewer scrollViewer = new ScrollViewer();
            scrollViewer.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
            scrollViewer.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
            scrollViewer.PreviewMouseWheel += ScrollViewer_OnPreviewMouseWheel;

            ItemsControl container = new ItemsControl();
            scrollViewer.Content = container;

            // A null header list is treated as empty, and each pair is shown as "Key: Value".
            foreach (var line in header ?? new List<KeyValuePair<string, string>>())
            {
                TextBlock header_label = new TextBlock();
                header_label.Margin = new Thickness(7);
                header_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                header_label.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                header_label.Text = line.Key + ": " + line.Value;

                container.Items.Add(header_label);
            }

            foreach (ResultTable table in tables)
            {
                // Tables without content get no group box; each box is titled with its table ID.
                if (table.HaveContent == false)
                    continue;

                var reportComponent = new ResultTableComponent();
                (reportComponent.DataContext as ResultTableComponentViewModel).Init(reportComponent, table);

                GroupBox groupBox = new GroupBox();
                groupBox.Style = GlobalResourceUtil.CommonResourceDictionary["GroupBoxStyle"] as Style;
                groupBox.Header = table.TableID;
                groupBox.Content = reportComponent;
                groupBox.Padding = new Thickness(5);
                groupBox.Margin = new Thickness(3, 8, 3, 8);

                container.Items.Add(groupBox);
            }

            if (container.Items.Count == 0)
                return null;
            else
                return new TabItem { Header = new System.Windows.Controls.TextBlock() { Text = tabName }, Content = scrollViewer };
        }

        /// <summary>
        /// True when header is null or empty and at most one table was passed.
        /// </summary>
        private static bool IsSingleTable(List<KeyValuePair<string, string>> header, params ResultTable[] tables)
        {
            if (header != null && header.Count > 0)
                return false;
            if (tables.Length > 1)
                return false;

            return true;
        }

        /// <summary>
        /// Unlike the multi-table path, this does not check HaveContent, so an empty table still
        /// produces a tab.
        /// </summary>
        private static TabItem CreateTabWithSingleTable(string tabName, ResultTable table)
        {
            var reportComponent = new ResultTableComponent();
            (reportComponent.DataContext as ResultTableComponentViewModel).Init(reportComponent, table);

            return new TabItem()
            {
                Header = new System.Windows.Controls.TextBlock() { Text = tabName },
                Content = reportComponent
            };
        }

        /// <summary>
        /// The outer viewer scrolls itself and marks the event handled. Because the preview event
        /// reaches the viewer before its children, the nested tables never get the wheel. A delta
        /// of 120 lowers the offset by 120, which scrolls toward the top.
        /// </summary>
        private static void ScrollViewer_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = sender as Melnotro.Controls.Wpf.ScrollViewer;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);

            e.Handled = true;
        }
    }
}
