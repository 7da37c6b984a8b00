/*
 * Turns text pasted into a DevExpress grid of polygon edges into a list of edge edits, and passes
 * that list to UpdateEdgeCommand. On PastingFromClipboard it reads Unicode text and splits it into
 * lines and tab-separated cells. It adds Add entries for lines that run past the existing rows. It
 * then adds one Update entry per line, whose X, Y and Angle come from cells mapped to columns
 * starting at the current column. The paste is marked handled only after the command has run.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls.Behaviors;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using System.Windows.Interactivity;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using ValueConverters = Melnotro.Controls.Wpf.Converters;

public class PolyEdgeFromClipboardBehavior : Behavior<GridControl>
{
    /// <summary>
    /// Units passed to the length converter when parsing pasted X and Y cells.
    /// </summary>
    public static readonly DependencyProperty MeasurementSystemProperty = DependencyProperty.Register(
        "MeasurementSystem", typeof(MeasurementSystem), typeof(PolyEdgeFromClipboardBehavior), new PropertyMetadata(default(MeasurementSystem)));

    public MeasurementSystem MeasurementSystem
    {
        get => (MeasurementSystem)GetValue(MeasurementSystemProperty);
        set => SetValue(MeasurementSystemProperty, value);
    }

    /// <summary>
    /// Receives the list of PcbPolyEdgeEditingResult built from one paste. When it is null or
    /// CanExecute(null) is false, the paste is ignored and not marked handled.
    /// </summary>
    public static readonly DependencyProperty UpdateEdgeCommandProperty = DependencyProperty.Register(
        "UpdateEdgeCommand", typeof(ICommand), typeof(PolyEdgeFromClipboardBehavior), new PropertyMetadata(default(ICommand)));

    public ICommand UpdateEdgeCommand
    {
        get => (ICommand)GetValue(UpdateEdgeCommandProperty);
        set => SetValue(UpdateEdgeCommandProperty, value);
    }

    private LengthValueConverter lengthConverter = new LengthValueConverter();
    private ValueConverters.DoubleConverter doubleConverter = new ValueConverters.DoubleConverter();

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.PastingFromClipboard += OnPastingFromClipboard;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.PastingFromClipboard -= OnPastingFromClipboard;
        base.OnDetaching();
    }

    private void OnPastingFromClipboard(object sender, PastingFromClipboardEventArgs e)
    {
        // Only Unicode text is used; any other clipboard content, or empty text, ends the handler
        // without touching the event.
        var clipboard = Clipboard.ContainsData(DataFormats.UnicodeText)
            ? Clipboard.GetData(DataFormats.UnicodeText).ToString()
            : null;

        if (string.IsNullOrEmpty(clipboard))
        {
            return;
        }

        var selectedRowHandles = AssociatedObject.GetSelectedRowHandles();

        var rows = clipboard.Split('\n').Where(x => !string.IsNullOrEmpty(x)).ToArray();
        // This is the widest row's cell count, not a row count. It is zero only when there are no
        // rows.
        var rowsCount = rows.Select(r => r.Split('\t').Length).DefaultIfEmpty().Max();
        var visibleRowCount = AssociatedObject.VisibleRowCount;

        if (rows.Length <= 0 || rowsCount <= 0 || UpdateEdgeCommand == null || !UpdateEdgeCommand.CanExecute(null))
        {
            return;
        }

        // Pasting starts at the topmost selected row, whatever the order of the selection, or at
        // row 0 when nothing is selected.
        var minHandle = selectedRowHandles.Length > 0 ? selectedRowHandles.Min(x => x) : 0;
        // New rows are needed when the lines outnumber the rows from the start row downwards. For
        // example, 5 lines with 4 visible rows and a start at row 2 give 5 - (4 - 2) = 3 Add
        // entries, with indices 4, 5 and 6. A zero or negative count adds none.
        var extraRows = rows.Length - (AssociatedObject.VisibleRowCount - minHandle);
        var result = new List<PcbPolyEdgeEditingResult>();
        //If clipboard rows more that existed rows => We need to create new PointRow 
        for (var index = 0; index < extraRows; index++)
        {
            var itemEdge = new PcbPolyEdgeEditingResult(Operation.Add);
            itemEdge.Index = visibleRowCount++;
            result.Add(itemEdge);
        }

        // Cells map to columns from the current column rightwards, or from the first column when
        // none is current. Without a usable GridColumn, the paste stops before the command runs.
        var currentColumn = AssociatedObject.CurrentColumn ?? AssociatedObject.Columns.FirstOrDefault();
        if (currentColumn is not GridColumn gridColumn)
        {
            return;
        }

        FillUpdateResult(rows, minHandle, result, gridColumn);

        UpdateEdgeCommand.Execute(result);

        e.Handled = true;
    }

    /// <summary>
    /// Each pasted line yields one Update entry. A handle whose row is a
    /// PcbPolyEdgeInterfaceWrapper gives that wrapper's Index. Otherwise indices continue from
    /// VisibleRowCount, so in the example above, if handles 4 to 6 give no wrapper, those lines get
    /// indices 4, 5 and 6, matching their Add entries.
    /// </summary>
    private void FillUpdateResult(string[] rows, int selectedRowHandle, List<PcbPolyEdgeEditingResult> result, 
        GridColumn currentColumn)
    {
        var visibleRowCount = AssociatedObject.VisibleRowCount;

        foreach (var pasteRow in rows)
        {
            var itemEdge = new PcbPolyEdgeEditingResult(Operation.Update);

            if (AssociatedObject.GetRow(selectedRowHandle) is PcbPolyEdgeInterfaceWrapper polyEdgeBlock)
            {
                itemEdge.Index = polyEdgeBlock.Index;
            }
            else
            {
                itemEdge.Index = visibleRowCount;
                visibleRowCount++;
            }

            selectedRowHandle++;

            result.Add(itemEdge);

            var values = pasteRow.Split('\t');
            // Every line restarts at the current column, and cells beyond the last column are
            // dropped. For example, starting at the second of three columns, a line with three
            // cells fills the second and third columns and drops its last cell.
            var columnIndex = AssociatedObject.Columns.IndexOf(currentColumn);

            foreach (var value in values)
            {
                if (columnIndex >= AssociatedObject.Columns.Count)
                {
                    break;
                }

                var gridColumn = AssociatedObject.Columns[columnIndex];
                FillFieldByColumn(itemEdge, gridColumn, value);
                columnIndex++;
            }
        }
    }

    private void FillFieldByColumn(PcbPolyEdgeEditingResult result, GridColumn gridColumn, string value)
    {
        if (string.IsNullOrEmpty(gridColumn?.FieldName))
        {
            return;
        }

        // Binding paths are reduced to a bare field name by deleting RowData, Row and dots, so
        // RowData.Row.X becomes X. Columns with any other resulting name are skipped.
        var fieldName = gridColumn.FieldName.Replace("RowData", string.Empty)
            .Replace("Row", string.Empty).Replace(".", string.Empty);
        switch (fieldName)
        {
            case "X":
                // A cell that fails to convert, including a failed cast, sets that field to null
                // rather than aborting the whole paste.
                try
                {
                    result.X = (SmartNumericValue<int>)lengthConverter.ConvertBack(value, MeasurementSystem);
                }
                catch (Exception) { result.X = null; }
                break;

            case "Y":
                try
                {
                    result.Y = (SmartNumericValue<int>)lengthConverter.ConvertBack(value, MeasurementSystem);
                }
                catch (Exception) { result.Y = null; }
                break;

            case "Angle":
                try
                {
                    // Angles go through the double converter with the invariant culture, while X
                    // and Y go through the length converter with the measurement system.
                    result.Angle = (double?)doubleConverter.ConvertBack(value, typeof(double), Melnotro.Controls.Wpf.DoubleStyles.Normal, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception) { result.Angle = null; }
                break;
        }
    }
}
