using Melnotro.Controls.Wpf;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using GridFocusedRowChangingArgs = DevExpress.Xpf.Grid.GridFocusedRowChangingArgs;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
///     This class converts a <see cref="GridFocusedRowChangingArgs"/> object to a <see cref="GridFocusingRowData"/> object.
///     The primary function of this class is to extract relevant information from the <see cref="GridFocusedRowChangingArgs"/>
///     object and package it into a new <see cref="GridFocusingRowData"/> object.
/// </summary>
public class GridChangingFocusRowToFocusRowDataConverter : EventArgsConverterBase<GridFocusedRowChangingArgs>
{
    protected override object Convert(object sender, GridFocusedRowChangingArgs args)
    {
        // The sender is cast to TableView, so this converter only works for table views; any other
        // sender throws.
        var tableView = (TableView)sender;
        var gridControl = tableView.Grid;

        // The group-row flag is computed against the new row handle, so handlers can tell whether
        // focus is moving onto a group row.
        return new GridFocusingRowData(tableView, gridControl.IsGroupRowHandle(args.NewRowHandle), args);
    }
}
