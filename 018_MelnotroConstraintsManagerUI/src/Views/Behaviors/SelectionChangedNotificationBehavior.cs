/*
 * Keeps an attached HasSelectedCells flag on each column of a grid in step with the cell
 * selection, so column-level bindings can read whether any cell of that column is selected. The
 * getter and setter are the standard accessors for that attached property.
 */
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.Behaviors
{
    public class SelectionChangedNotificationBehavior : Behavior<GridControl>
    {
        public static readonly DependencyProperty HasSelectedCellsProperty = DependencyProperty.RegisterAttached("HasSelectedCells", typeof(bool), typeof(SelectionChangedNotificationBehavior), new PropertyMetadata(false));

        public static bool GetHasSelectedCells(DependencyObject obj)
        {
            return (bool)obj.GetValue(HasSelectedCellsProperty);
        }

        public static void SetHasSelectedCells(DependencyObject obj, bool value)
        {
            obj.SetValue(HasSelectedCellsProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// Every selection change recomputes the set of columns holding selected cells and then
        /// writes true or false to every column, so columns that lose their selection are reset to
        /// false. The grid's View must be a TableView, or the cast throws.
        /// </summary>
        private void OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            var columns = ((TableView)AssociatedObject.View).GetSelectedCells().Select(x => x.Column).Distinct().ToArray();

            foreach (var column in AssociatedObject.Columns)
            {
                column.SetValue(HasSelectedCellsProperty, columns.Contains(column));
            }
        }
    }
}
