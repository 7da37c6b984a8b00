/*
 * Re-applies stored column positions after the grid sets its visible columns: SetVisibleColumns
 * copies the list into CurrentVisibleColumns, whose setter queues UpdateColumnsPositions on the
 * dispatcher, and UpdateBandsPositions does the same job for bands on demand. While either update
 * runs, lockUpdates makes SetVisibleColumns and both updates return at once, and it stops the
 * setter from queuing. The view also supplies its own behavior and holds a selection-stopped flag.
 */
using Melnotro.Controls.Wpf;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    /// <summary>
    /// Extended GridTableView with options and overriden methods.
    /// </summary>
    public class TableViewEx : GridTableView
    {
        private bool lockUpdates;

        private List<ColumnBase> currentVisibleColumns;

        public bool IsSelectionStopped => isSelectionStopped;

        private bool isSelectionStopped;

        public ScrollBarVisibility VerticalScrollVisibility
        {
            get { return this.VerticalScrollbarVisibility; }
            set { this.VerticalScrollbarVisibility = value; }
        }

        public List<ColumnBase> CurrentVisibleColumns
        {
            get => currentVisibleColumns;
            set
            {
                currentVisibleColumns = value;

                if (currentVisibleColumns == null || currentVisibleColumns.Count == 0 || lockUpdates)
                    return;

                // Background priority defers the reorder until higher-priority dispatcher work,
                // such as layout, has run.
                Application.Current?.Dispatcher?.BeginInvoke(new System.Action(UpdateColumnsPositions),
                    DispatcherPriority.Background);
            }
        }

        public void UpdateBandsPositions()
        {
            if (lockUpdates)
                return;

            try
            {
                lockUpdates = true;

                var grid = DataControl as Melnotro.Controls.Wpf.Grid;
                if (grid?.Bands == null)
                    return;

                var bands = grid.Bands.Where(x => x.Visible).OfType<SortableGridControlBand>().ToList();
                bands.Sort(new ColumnBandComparer());

                foreach (var band in bands)
                    band.VisibleIndex = band.BandSortIndex;
            }
            finally
            {
                lockUpdates = false;
            }
        }

        public void UpdateColumnsPositions()
        {
            if (lockUpdates)
                return;

            try
            {
                lockUpdates = true;

                // Sorts the copy made in SetVisibleColumns, not the grid's own list.
                currentVisibleColumns.Sort(new ColumnComparer());

                var routes = currentVisibleColumns.OfType<GridColumnEx>();
                foreach (var route in routes)
                {
                    // A value of -1 leaves the column where the grid placed it.
                    if (route.VisibleIndexEx != -1)
                        route.VisibleIndex = route.VisibleIndexEx;
                }
            }
            finally
            {
                lockUpdates = false;
            }
        }

        protected override void SetVisibleColumns(IList<ColumnBase> columns)
        {
            // Skipping even the base call means a column change made during an update cannot queue
            // another one.
            if (lockUpdates)
                return;

            base.SetVisibleColumns(columns);
            CurrentVisibleColumns = columns.ToList();
        }

        protected override DataViewBehavior CreateViewBehavior()
        {
            return new GridTableViewBehaviorEx(this);
        }

        internal void ChangeSelectionState(bool stopSelection)
        {
            isSelectionStopped = stopSelection;
        }
    }
}
