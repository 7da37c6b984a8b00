using Melnotro.ConstraintsManager.UI.Models.Presenters;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.Controls.Wpf;
using DevExpress.Xpf.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    /// <summary>
    /// Extended GridController with options and overriden methods.
    /// </summary>
    public class GridControlEx : Melnotro.Controls.Wpf.Grid, IFixedRow
    {
        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="BandsSource" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty BandsSourceProperty =
            DependencyProperty.Register("BandsSource", typeof(IList), typeof(GridControlEx), new PropertyMetadata(null, OnBandedSourcePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="BandTemplate" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty BandTemplateProperty =
            DependencyProperty.Register("BandTemplate", typeof(DataTemplate), typeof(GridControlEx), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="SelectedCells" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedCellsProperty =
            DependencyProperty.Register("SelectedCells", typeof(IEnumerable), typeof(GridControlEx), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="StartUpdateSelectedCell" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartUpdateSelectedCellProperty =
            DependencyProperty.Register("StartUpdateSelectedCell", typeof(object), typeof(GridControlEx), new PropertyMetadata(null, OnIsStartUpdateSelectedCellPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="RefreshUpdatedSelectedCell" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty RefreshUpdatedSelectedCellProperty =
            DependencyProperty.Register("RefreshUpdatedSelectedCell", typeof(object), typeof(GridControlEx), new PropertyMetadata(null, OnRefreshUpdatedSelectedCellPropertyChanged));

        /// <summary>
        /// Value for updating the selected cell.
        /// </summary>
        public object RefreshUpdatedSelectedCell
        {
            get { return GetValue(RefreshUpdatedSelectedCellProperty); }
            set { SetValue(RefreshUpdatedSelectedCellProperty, value); }
        }

        /// <summary>
        /// Value for updating the selected cell.
        /// </summary>
        public object StartUpdateSelectedCell
        {
            get { return GetValue(StartUpdateSelectedCellProperty); }
            set { SetValue(StartUpdateSelectedCellProperty, value); }
        }

        /// <summary>
        /// The selected cells in grids.
        /// </summary>
        public IEnumerable SelectedCells
        {
            get { return (IEnumerable)GetValue(SelectedCellsProperty); }
            set { SetValue(SelectedCellsProperty, value); }
        }

        /// <summary>
        /// The source of the band.
        /// </summary>
        public IList BandsSource
        {
            get { return (IList)GetValue(BandsSourceProperty); }
            set { SetValue(BandsSourceProperty, value); }
        }

        /// <summary>
        /// The template for the band.
        /// </summary>
        public DataTemplate BandTemplate
        {
            get { return (DataTemplate)GetValue(BandTemplateProperty); }
            set { SetValue(BandTemplateProperty, value); }
        }

        #endregion Dependency properties

        /// <summary>
        /// Every selection change republishes SelectedCells. Committing on focus loss is on by
        /// default.
        /// </summary>
        public GridControlEx()
        {
            SelectionChanged += OnSelectionChangedImpl;
            CommitEditingByLostFocus = true;
        }

        #region Callbacks

        /// <summary>
        /// Handles a change in the value of an associated selected cell.
        /// </summary>
        /// <param name="d"> The <see cref="DependencyObject" /> on which the property has changed value. </param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>   
        private static void OnIsStartUpdateSelectedCellPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Each new value is written into all editable selected cells. Assigning a value equal
            // to the current one raises no callback, so nothing is written.
            var grid = d as GridControlEx;
            grid.UpdateSelectedCells(e.NewValue);
        }

        /// <summary>
        /// Handles a change in the value of a source of the band.
        /// </summary>
        /// <param name="d"> The <see cref="DependencyObject" /> on which the property has changed value. </param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
        private static void OnBandedSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gridEx = (GridControlEx)d;
            gridEx.OnBandedSourceChanged(e);
        }

        /// <summary>
        /// Handles the change in the value of an associated selected cell.
        /// </summary>
        /// <param name="d"> The <see cref="DependencyObject" /> on which the property has changed value. </param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
        private static void OnRefreshUpdatedSelectedCellPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // SelectedCells is recomputed at once, and the rows are repainted later through the
            // dispatcher, after pending work.
            var gridEx = d as GridControlEx;
            gridEx.SelectionChangedImpl();
            gridEx.Dispatcher?.BeginInvoke((System.Action)(() => gridEx.RefreshAllRow()));
        }

        /// <summary>
        /// Handles the change in the value of an SelectionChange.
        /// </summary>
        /// <param name="sender">The source of the event, which is a <see cref="DependencyObject">DependencyObject.</see></param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
        private void OnSelectionChangedImpl(object sender, GridSelectionChangedEventArgs e)
        {
            SelectionChangedImpl();
        }
        #endregion Callbacks

        /// <summary>
        /// Update selected cell.
        /// </summary>
        private void SelectionChangedImpl()
        {
            // While a default cell is active, SelectedCells keeps its previous value.
            if (IsActiveDefaultCell)
            {
                return;
            }

            // This is null when View is not a TableView.
            var cells = (View as TableView)?.GetSelectedCells()
                .Select(x => GetCellValue(x.RowHandle, x.Column))
                .ToArray();
            // If any selected value is an IDisplayValue, only the rules of those cells are
            // published and the other values are dropped. Example: 3 cells selected, 2 of them
            // IDisplayValue, gives 2 rules. Otherwise the raw values are published, or null.
            if (cells != null && cells.Any(item => item is IDisplayValue))
            {
                SelectedCells = cells
                    .OfType<IDisplayValue>()
                    .Select(x => x.Rule)
                    .ToArray();
            }
            else
            {
                SelectedCells = cells;
            }
        }

        public void UpdateSelectedCells(object value)
        {
            // Only a TableView exposes selected cells here.
            if (View == null || !(View is TableView))
                return;
            
            foreach (var cell in (View as TableView).GetSelectedCells())
            {
                // Read-only columns are skipped. The same value object goes into every other
                // selected cell.
                if(cell.Column.ReadOnly)
                    continue;

                SetCellValue(cell.RowHandle, cell.Column, value);
            }
        }

        private void OnBandedSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null source leaves the existing bands in place.
            if (BandsSource == null)
                return;

            // Updates are batched so the grid rebuilds once. The finally block closes both batches
            // even if a template throws.
            this.BeginDataUpdate();
            this.Bands.BeginUpdate();
            try
            {
                Bands.Clear();


                foreach (var item in BandsSource)
                {
                    // Each item gets a new template instance. Its root must be a ContentControl
                    // whose Content is a GridControlBand; any other shape is skipped.
                    var content = BandTemplate.LoadContent() as ContentControl;

                    if (content == null)
                        continue;

                    var gridBand = content.Content as GridControlBand;

                    // The band is detached from the ContentControl before it is added, because a
                    // WPF element can have only one logical parent.
                    content.Content = null;

                    if (gridBand == null)
                        continue;

                    // Band bindings resolve against the source item.
                    gridBand.DataContext = item;
                    Bands.Add(gridBand);
                }
            }
            finally
            {
                Bands.EndUpdate();
                this.EndDataUpdate();
            }
        }

        public void RefreshFocusedRow()
        {
            this.RefreshRow(View.FocusedRowHandle);
        }

        public void RefreshAllRow()
        {
            // This refreshes row handles 0 through VisibleRowCount - 1.
            for (int i = 0; i < VisibleRowCount; i++)
            {
                this.RefreshRow(i);
            }
        }

        /// <summary>
        /// The fixed row publishes its selection directly, bypassing SelectionChangedImpl.
        /// </summary>
        public void FixedRowSelectionChanged(IEnumerable cells)
        {
            this.SelectedCells = cells;
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base handler is never called here. When enabled, the change is forwarded to
            // OnIsKeyboardFocusedChanged.
            if (CommitEditingByLostFocus == false)
            {
                return;
            }

            OnIsKeyboardFocusedChanged(e);
        }

        public bool CommitEditingByLostFocus { get; set; }

        public bool IsActiveDefaultCell { get; set; }

        public void ChangeSelectionState(bool stopSelection)
        {
            var selectedCells = (View as TableViewEx)?.GetSelectedCells();

            // A multi-cell selection is cut down to the cell in the focused column. If no such
            // cell exists, nothing stays selected.
            if (selectedCells != null && selectedCells.Count > 1)
            {
                var focusedCell = selectedCells.FirstOrDefault(c => c.Column.IsFocused);

                View.DataControl.UnselectAll();

                if (focusedCell != null)
                {
                    (View as TableViewEx).SelectCell(focusedCell.RowHandle, focusedCell.Column);
                }
            }

            (View as TableViewEx)?.ChangeSelectionState(stopSelection);
        }

        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            // Any exception from the base mouse-down handling is discarded.
            try
            {
                base.OnPreviewMouseLeftButtonDown(e);
            }
            catch (Exception)
            {
                //ignore the exception
            }
        }
    }
}
