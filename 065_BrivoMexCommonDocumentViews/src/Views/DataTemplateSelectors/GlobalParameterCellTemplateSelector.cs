/*
 * Always returns the base selector's template. It runs for a side effect: it enables or disables
 * the containing cells control for each global parameter row and colors its foreground from that
 * row's IsReadOnly flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;
using DevExpress.Xpf.Grid;

namespace BrivoMex.Common.DocumentViews.Views.DataTemplateSelectors
{
    public class GlobalParameterCellTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// These brushes are assigned to the cells control's Foreground as they are, so an unset
        /// brush clears the foreground.
        /// </summary>
        public SolidColorBrush EnabledBrush { get; set; }
        public SolidColorBrush DisabledBrush { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var cellData = item as EditGridCellData;
            var frameworkElement = container as FrameworkElement;
            if (cellData == null || frameworkElement == null)
            {
                return base.SelectTemplate(item, container);
            }

            // Rows of other types are left untouched.
            var globalParameterViewModel = cellData.RowData.Row as GlobalParameterViewModel;
            if (globalParameterViewModel == null)
            {
                return base.SelectTemplate(item, container);
            }

            // The walk assumes the container's parent is a BandsCellsPanel templated by a
            // CellsControl. With any other tree shape nothing is changed.
            var cellsControl = (frameworkElement.Parent as BandsCellsPanel)?.TemplatedParent as CellsControl;
            if (cellsControl != null)
            {
                cellsControl.IsEnabled = !globalParameterViewModel.IsReadOnly;
                cellsControl.Foreground = globalParameterViewModel.IsReadOnly ? DisabledBrush : EnabledBrush;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
