using ComponentSync.Core.Configuration;
using Melnotro.Controls.Wpf;
using InteractiveProperties.Providers.ComponentSync.DataModel;

namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels
{
  /// <summary>
  /// One parameter of a manufacturer part and the column of the part table it is read from.
  /// </summary>
  public class PartParameterMappingViewModel : NotifyPropertyChangedBase
  {
    private readonly ParameterMappingCollection mappings;
    private TableColumnInfo assignedColumn;

    public PartParameterMappingViewModel(ParameterMappingCollection mappings, string partParameterName, TableColumnInfo assignedColumn)
    {
      this.mappings = mappings;
      PartParameterName = partParameterName;
      this.assignedColumn = assignedColumn;
    }

    public string PartParameterName { get; }

    /// <summary>
    /// Choosing a column maps the parameter to it; the entry without a column leaves the parameter out of the parts.
    /// </summary>
    public TableColumnInfo AssignedColumn
    {
      get
      {
        return assignedColumn;
      }
      set
      {
        assignedColumn = value;
        var mapping = mappings[PartParameterName] ?? mappings.Add(PartParameterName, null, "Text", false);
        mapping.ColumnName = value?.ColumnName;
        mapping.IsIncluded = !string.IsNullOrEmpty(value?.ColumnName);

        OnPropertyChanged(nameof(AssignedColumn));
      }
    }
  }
}
