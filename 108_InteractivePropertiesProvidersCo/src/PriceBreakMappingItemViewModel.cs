/*
 * One price-break row: a quantity and the table column mapped to it, kept in step with a mapping
 * collection keyed by quantity. Changing the quantity moves the entry to the new key, and
 * assigning a column writes the entry under the current quantity.
 */
using ComponentSync.Core.Configuration;
using Melnotro.Controls.Wpf;
using InteractiveProperties.Providers.ComponentSync.DataModel;
using System;

namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels
{
  public class PriceBreakMappingItemViewModel : NotifyPropertyChangedBase
  {
    private readonly PriceBreakItemMappingCollection dataSource;
    private int quantity;
    private TableColumnInfo assignedColumn;

    public PriceBreakMappingItemViewModel(PriceBreakItemMappingCollection dataSource, int quantity, string columnName = null)
    {
      // The constructor accepts 1, but the Quantity setter ignores values below 2.
      if (quantity <= 0)
      {
        throw new ArgumentOutOfRangeException(nameof(quantity));
      }

      this.dataSource = dataSource;
      this.quantity = quantity;
      // The constructor does not write to dataSource.
      assignedColumn = new TableColumnInfo(columnName, false);
    }

    public int Quantity
    {
      get
      {
        return quantity;
      }
      set
      {
        // increased price break value cannot coincide with already defined others
        PriceBreakItemMapping mapping;
        // Values below 2, or a quantity already used by another break, are silently ignored
        // so two breaks never share one quantity.
        if (value < 2 || dataSource.TryGetMapping(value, out mapping))
        {
          return;
        }

        // The old key is removed first; with no valid column, moving 10 to 25 removes key 10 and
        // writes nothing at 25.
        dataSource.RemoveMapping(quantity);
        quantity = value;

        if (IsValidColumn(AssignedColumn))
        {
          dataSource.SetMapping(quantity, AssignedColumn.ColumnName);
        }

        OnPropertyChanged(nameof(Quantity));
      }
    }

    private bool IsValidColumn(TableColumnInfo column)
    {
      // A null column or a blank name is invalid.
      return !string.IsNullOrWhiteSpace(column?.ColumnName);
    }

    public TableColumnInfo AssignedColumn
    {
      get
      {
        return assignedColumn;
      }
      set
      {
        // Invalid values are ignored, so this setter cannot clear a column.
        if (!IsValidColumn(value))
        {
          return;
        }

        assignedColumn = value;
        dataSource.SetMapping(Quantity, assignedColumn.ColumnName);

        OnPropertyChanged(nameof(AssignedColumn));
      }
    }
  }
}
