using System.Windows.Controls;

namespace Melnotro.Common.Dialogs.FabricationDialog.Helpers
{
  /// <summary>
  /// Tree of fabrication settings rows laid out in resizable columns.
  /// </summary>
  public class TreeViewControl : TreeView
  {
  }
}
