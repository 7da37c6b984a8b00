/*
 * Defines an attached SelectedCells property that mirrors a DevExpress grid's cell selection into
 * a list of model Cell objects. The property binds two-way by default, so a bound view model
 * receives each new selection. Setting the property subscribes to the grid's SelectionChanged
 * event, and every selection change writes a fresh list back through the same property.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Grid;
using SchLibGenerationTool.Model;

namespace SchLibGenerationTool.WpfView.Helpers
{
    public class GridHelper: DependencyObject
    {
        public static readonly DependencyProperty SelectedCellsProperty =
            DependencyProperty.RegisterAttached("SelectedCells", typeof(List<Cell>), typeof(GridHelper),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnChanged));

        public static List<Cell> GetSelectedCells(DependencyObject obj)
        {
            return (List<Cell>)obj.GetValue(SelectedCellsProperty);
        }

        public static void SetSelectedCells(DependencyObject obj, List<Cell> value)
        {
            obj.SetValue(SelectedCellsProperty, value);
        }

        /// <summary>
        /// Subscription follows null transitions: a change from null to a value subscribes, and a
        /// change from a value to null unsubscribes. Replacing one list with another keeps the
        /// single existing handler.
        /// </summary>
        private static void OnChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            var gc = dp as GridControl;
            if (e.OldValue == null)
                gc.SelectionChanged += Grid_SelectionChanged;
            if (e.NewValue == null)
                gc.SelectionChanged -= Grid_SelectionChanged;
        }

        private static void Grid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            var tableView = e.Source as TableView;
            var gc = tableView.Grid;
            // Each cell records its column's visible index, its row handle and the value read from
            // the grid at that moment.
            var list = tableView.GetSelectedCells().Select(cell => new Cell() { ColumnIndex = cell.Column.VisibleIndex, RowIndex = cell.RowHandle, Value = gc.GetCellValue(cell.RowHandle, cell.Column) }).ToList();

            // Writing the non-null list back re-enters OnChanged with both the old and new values
            // non-null, so no extra subscription is added.
            SetSelectedCells(gc, list);
        }
    }
}
