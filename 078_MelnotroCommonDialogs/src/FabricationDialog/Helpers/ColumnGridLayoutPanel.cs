using System.Windows.Controls;

namespace Melnotro.Common.Dialogs.FabricationDialog.Helpers
{
  /// <summary>
  /// Panel that lays out a row's cells in the tree's columns; measured again when a column is
  /// resized.
  /// </summary>
  public class ColumnGridLayoutPanel : Grid
  {
  }
}
