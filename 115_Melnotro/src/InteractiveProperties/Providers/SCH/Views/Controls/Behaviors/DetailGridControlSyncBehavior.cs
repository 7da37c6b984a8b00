/*
 * Keeps a DevExpress GridControl (the detail grid this behavior is attached to) in step with a WPF
 * DataGrid (the master). Each detail column's Width is bound, through a width converter, to the
 * ActualWidth of the master column whose DisplayIndex equals the detail column's VisibleIndex, and
 * these bindings are rebuilt when either column collection raises Reset. Sorting on the master is
 * copied to the detail grid. Current item and selection are synced both ways, and the master's
 * ScrollViewer is scrolled so a newly selected detail row becomes visible. Setup is queued on the
 * dispatcher from OnAttached, and OnDetaching removes the handlers and bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using Melnotro.Designer.InteractiveProperties.Common.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.Converters;
using DevExpress.Data;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using ScrollViewer = System.Windows.Controls.ScrollViewer;
using ListSortDirection = System.ComponentModel.ListSortDirection;

namespace InteractiveProperties.Providers.SCH.Views.Controls.Behaviors
{
    public partial class DetailGridControlSyncBehavior : Behavior<GridControl>
    {
        public static readonly DependencyProperty RootElementProperty =
            DependencyProperty.Register("RootElement", typeof(FrameworkElement), typeof(DetailGridControlSyncBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to true; OnDetaching reads it to decide whether to remove the
        /// CurrentItemChanged and SelectionChanged handlers.
        /// </summary>
        public static readonly DependencyProperty SyncSelectedItemsProperty =
            DependencyProperty.Register("SyncSelectedItems", typeof(bool), typeof(DetailGridControlSyncBehavior), new PropertyMetadata(true));

        /// <summary>
        /// Defaults to true; OnDetaching reads it to decide whether to remove the Sorted handler.
        /// </summary>
        public static readonly DependencyProperty SyncSortColumnsProperty =
            DependencyProperty.Register("SyncSortColumns", typeof(bool), typeof(DetailGridControlSyncBehavior), new PropertyMetadata(true));

        /// <summary>
        /// A single converter instance is shared by every width binding this behavior creates.
        /// </summary>
        private readonly WidthAdjustmentConverter widthAdjustmentConverter = new WidthAdjustmentConverter();

        /// <summary>
        /// Master columns keyed by DisplayIndex, and detail columns below keyed by VisibleIndex. A
        /// later binding at the same index overwrites the entry, and only RemoveWidthBindings
        /// empties them.
        /// </summary>
        private readonly Dictionary<int, DataGridColumn> masterColumns = new Dictionary<int, DataGridColumn>();

        private readonly Dictionary<int, GridColumn> detailColumns = new Dictionary<int, GridColumn>();

        /// <summary>
        /// While this is nonzero, Reset events from either column collection are ignored and no
        /// rebinding happens.
        /// </summary>
        private int onAttached;

        private GridControl DetailGrid => base.AssociatedObject;

        private PropertiesGroupItem GroupItem { get; set; }

        private DataGrid MasterGrid { get; set; }

        private ScrollViewer MasterScroll { get; set; }

        public bool SyncSortColumns
        {
            get { return (bool)GetValue(SyncSortColumnsProperty); }
            set { SetValue(SyncSortColumnsProperty, value); }
        }

        public bool SyncSelectedItems
        {
            get { return (bool)GetValue(SyncSelectedItemsProperty); }
            set { SetValue(SyncSelectedItemsProperty, value); }
        }

        public FrameworkElement RootElement
        {
            get { return (FrameworkElement)GetValue(RootElementProperty); }
            set { SetValue(RootElementProperty, value); }
        }

        /// <summary>
        /// Binds the detail column's Width to the master column's ActualWidth through the shared
        /// converter, so master resizes flow to the detail grid. It then records both columns under
        /// their current indexes.
        /// </summary>
        private void SetColumnBinding(DataGridColumn masterCol, GridColumn detailCol)
        {
            var binding = new Binding("ActualWidth") {
                Source = masterCol,
                Converter = widthAdjustmentConverter,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true
            };
            BindingOperations.SetBinding(detailCol, BaseColumn.WidthProperty, binding);
            masterColumns[masterCol.DisplayIndex] = masterCol;
            detailColumns[detailCol.VisibleIndex] = detailCol;
        }

        /// <summary>
        /// Clears every detail column's width binding and rebinds it if a master column sits at the
        /// same position. A hidden detail column (VisibleIndex -1), or one past the master's column
        /// count, ends up unbound. For example, with 3 master columns, a detail column at
        /// VisibleIndex 3 is left unbound. MasterGrid is expected to be set.
        /// </summary>
        private void ResetWidthBindings()
        {
            foreach (GridColumn detailCol in DetailGrid.Columns)
            {
                DataGridColumn masterCol = null;
                if (detailCol.VisibleIndex >= 0 && detailCol.VisibleIndex < MasterGrid.Columns.Count)
                {
                    masterCol = MasterGrid.Columns.FirstOrDefault(x => x.DisplayIndex == detailCol.VisibleIndex);
                }
                RemoveColumnBinding(detailCol);
                if (masterCol != null)
                {
                    SetColumnBinding(masterCol, detailCol);
                }
            }
        }

        private void RemoveColumnBinding(GridColumn detailCol)
        {
            BindingOperations.ClearBinding(detailCol, BaseColumn.WidthProperty);
        }

        /// <summary>
        /// Does nothing until both grids are available. The range check limits binding to indexes
        /// that can match a master DisplayIndex, which runs from 0 to Count-1.
        /// </summary>
        private void SetWidthBindings()
        {
            if (MasterGrid == null || DetailGrid == null)
                return;
            foreach (GridColumn detailCol in DetailGrid.Columns)
            {
                if (detailCol.VisibleIndex >= 0 && detailCol.VisibleIndex < MasterGrid.Columns.Count)
                {
                    var masterCol = MasterGrid.Columns
                        .FirstOrDefault(x => x.DisplayIndex == detailCol.VisibleIndex);
                    SetColumnBinding(masterCol, detailCol);
                }
            }
        }

        /// <summary>
        /// Detaches every detail column from its master width and forgets all recorded column
        /// pairs.
        /// </summary>
        private void RemoveWidthBindings()
        {
            if (DetailGrid == null)
                return;
            foreach (GridColumn detailCol in DetailGrid.Columns)
            {
                RemoveColumnBinding(detailCol);
            }
            masterColumns.Clear();
            detailColumns.Clear();
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // The real setup is queued at DataBind priority instead of running inside OnAttached.
            DetailGrid?.Dispatcher?.BeginInvoke(new Action(OnAttachedDeferred), DispatcherPriority.DataBind, Array.Empty<object>());
        }

        /// <summary>
        /// Uses the first selected item, or SelectedItem if the collection is empty, makes it the
        /// master's current item, and marks GroupItem selected.
        /// </summary>
        private void OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            object item = DetailGrid.SelectedItems.OfType<object>().FirstOrDefault() ?? DetailGrid.SelectedItem;
            if (item == null)
                return;
            if (DetailGrid?.View == null)
                return;
            (MasterGrid as DataGridEx)?.SetCurrentItem(item);
            var detailRow = DetailGrid.View.GetRowElementByRowHandle(GetRowHandleByValue(item));
            if (MasterScroll != null && detailRow != null)
            {
                GeneralTransform gt = detailRow.TransformToVisual(MasterScroll);
                Rect detailRowBounds = gt.TransformBounds(new Rect(new Point(0.0, 0.0), detailRow.RenderSize));
                Rect masterScrollBounds = new Rect(new Point(0.0, 0.0), MasterScroll.RenderSize);
                var bounds = Rect.Intersect(masterScrollBounds, detailRowBounds);
                // Rect.Intersect yields Rect.Empty when the row lies completely outside the master
                // viewport. A row that is even partly visible causes no scrolling.
                if (bounds == Rect.Empty)
                {
                    // The row's top-left corner relative to the master viewport, so loc.Y is added
                    // to the current vertical offset.
                    var loc = gt.Transform(new Point(0.0, 0.0));
                    // Example: the row's top is 250 below the viewport top and the offset is 100,
                    // so the new offset is 350 and the row's top aligns with the viewport top.
                    MasterScroll.ScrollToVerticalOffset(MasterScroll.VerticalOffset + loc.Y);
                }
            }
            if (GroupItem != null)
            {
                GroupItem.IsSelected = true;
            }
        }

        private void MasterGridColumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (onAttached != 0)
                return;
            // Only a Reset triggers a full rebind; Add, Remove, Move and Replace are ignored here.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ResetWidthBindings();
            }
        }

        private void DetailGridColumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (onAttached != 0)
                return;
            // Same rule as the master handler: only Reset rebuilds the width bindings.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ResetWidthBindings();
            }
        }

        /// <summary>
        /// Finds the detail column at the master column's display position and applies the master's
        /// direction. A null SortDirection changes nothing, Ascending maps to Ascending, and any
        /// other value maps to Descending.
        /// </summary>
        private void OnSorting(object sender, DataGridColumn column)
        {
            var detailCol = DetailGrid.Columns.FirstOrDefault((GridColumn x) => x.VisibleIndex == column.DisplayIndex);
            if (detailCol != null && column.SortDirection.HasValue)
            {
                DetailGrid.SortBy(detailCol,
                    ((column.SortDirection.GetValueOrDefault() == ListSortDirection.Ascending) && column.SortDirection.HasValue)
                        ? ColumnSortOrder.Ascending
                        : ColumnSortOrder.Descending);
            }
        }

        /// <summary>
        /// Scans only the detail grid's visible rows and compares by reference. An item filtered
        /// out, or hidden in a collapsed group, counts as absent.
        /// </summary>
        private bool IsItemExist(object item)
        {
            for (var i = 0; i < DetailGrid.VisibleRowCount; i++)
            {
                int rowHandle = DetailGrid.GetRowHandleByVisibleIndex(i);
                var detailItem = DetailGrid.GetRow(rowHandle);
                if (item == detailItem)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same visible-row scan as IsItemExist, returning the first matching row handle,
        /// or int.MinValue when nothing matches.
        /// </summary>
        private int GetRowHandleByValue(object item)
        {
            for (var i = 0; i < DetailGrid.VisibleRowCount; i++)
            {
                int rowHandle = DetailGrid.GetRowHandleByVisibleIndex(i);
                var detailItem = DetailGrid.GetRow(rowHandle);
                if (item == detailItem)
                {
                    return rowHandle;
                }
            }
            return int.MinValue;
        }

        /// <summary>
        /// When the master's current item has no visible row in the detail grid, clears the detail
        /// selection and deselects GroupItem.
        /// </summary>
        private void OnCurrentItemChanged(object sender, EventArgs e)
        {
            if (!IsItemExist(MasterGrid.CurrentItem))
            {
                // Batches the selection change. The finally block runs EndSelection on the early
                // return as well.
                DetailGrid.BeginSelection();
                try
                {
                    DetailGrid.UnselectAll();
                    // If the detail view has a validation error, the master's current item is
                    // reset at Render priority to the detail grid's selected item. The early
                    // return leaves GroupItem unchanged.
                    if (DetailGrid.View.ValidationError != null)
                    {
                        var item = DetailGrid.SelectedItem;
                        DetailGrid?.Dispatcher?.BeginInvoke(
                            DispatcherPriority.Render,
                            (Action)(() => { (MasterGrid as DataGridEx)?.SetCurrentItem(item); }));
                        return;
                    }
                }
                finally
                {
                    DetailGrid.EndSelection();
                }
                if (GroupItem != null)
                {
                    GroupItem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Undoes the handler subscriptions and width bindings. The selection and sort handlers are
        /// removed only when MasterGrid is a DataGridEx and the matching Sync flag is true.
        /// MasterGrid must be set here.
        /// </summary>
        protected override void OnDetaching()
        {
            DetailGrid.Columns.CollectionChanged -= DetailGridColumns_CollectionChanged;
            RemoveWidthBindings();
            MasterGrid.Columns.CollectionChanged -= MasterGridColumns_CollectionChanged;
            if (MasterGrid is DataGridEx masterGrid)
            {
                if (SyncSelectedItems)
                {
                    masterGrid.CurrentItemChanged -= OnCurrentItemChanged;
                    DetailGrid.SelectionChanged -= OnSelectionChanged;
                }
                if (SyncSortColumns)
                {
                    masterGrid.Sorted -= OnSorting;
                }
            }
            base.OnDetaching();
        }
    }
}
