/*
 * A tree row that groups other rows: it carries a category label, a layers display string and a
 * list of child rows. The layers string and the children go through Set, while Category is a plain
 * auto-property with no change notification.
 */
using System.Collections.Generic;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.FabricationDialog.ViewModels
{
  public class TreeViewControlCategory : TreeViewControlRow
  {
    #region Fields

    private List<TreeViewControlRow> children;
    private string categoryLayeersString;

    #endregion Fields

    #region Constructors

    public TreeViewControlCategory() { }

    #endregion Constructors

    #region Items

    public string CategoryLayersString
    {
      get { return categoryLayeersString; }
      set { this.Set(ref categoryLayeersString, value); }
    }

    public string Category { get; set; }

    public List<TreeViewControlRow> Children
    {
      get { return children; }
      set { this.Set(ref children, value); }
    }

    #endregion Items
  }
}
