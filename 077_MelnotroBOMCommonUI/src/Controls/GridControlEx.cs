/*
 * Keeps the SortOrder dependency property and the grid's SortInfo collection in step in both
 * directions, so a bound sort array can drive the grid and user sorting flows back to the binding.
 * The isUpdatingSortOrder flag stops each direction from setting off the other. Sorting is first
 * applied on Loaded.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Melnotro.Controls.Wpf;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace Melnotro.BOM.Common.UI.Controls
{
    public class GridControlEx : Grid
    {
        public static readonly DependencyProperty SortOrderProperty = DependencyProperty.Register(nameof(SortOrder), typeof(GridSortInfo[]), typeof(GridControlEx), new PropertyMetadata(SortOrderProperty_Changed));

        private static void SortOrderProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (GridControlEx)d;
            // Skipped while the SortInfo handler is writing SortOrder; otherwise the grid would
            // reassign the sort it has just reported.
            if (!grid.isUpdatingSortOrder)
            {
                grid.ApplySortOrder();
            }
        }

        private bool isUpdatingSortOrder;

        public GridControlEx()
        {
            this.Loaded += (sender, args) => this.ApplySortOrder();
            this.SortInfo.CollectionChanged += delegate(object sender, NotifyCollectionChangedEventArgs args)
            {
                // Changes made before loading are ignored, and Loaded applies SortOrder instead.
                if (isUpdatingSortOrder || !this.IsLoaded)
                {
                    return;
                }
                this.isUpdatingSortOrder = true;
                try
                {
                    // Entries are ordered by SortIndex so that each one's position in the array
                    // matches its sort priority.
                    this.SortOrder = SortInfo.OrderBy(sortInfo => sortInfo.SortIndex).ToArray();
                }
                finally
                {
                    this.isUpdatingSortOrder = false;
                }
            };
        }

        public GridSortInfo[] SortOrder
        {
            get { return (GridSortInfo[])this.GetValue(SortOrderProperty); }
            set { this.SetValue(SortOrderProperty, value); }
        }

        private void ApplySortOrder()
        {
            // SortIndex is renumbered from array position, e.g. three entries get 0, 1 and 2,
            // whatever index they held. A null SortOrder leaves the grid's sorting as it is.
            if (this.SortOrder == null)
            {
                return;
            }
            var enumerable = this.SortOrder.Select((a, i) => new GridSortInfo(a.FieldName, a.SortOrder) { SortIndex = i });
            this.SortInfo.Assign(enumerable.ToList());
        }
    }
}
