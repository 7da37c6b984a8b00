/*
 * Base view model for one tree row, carrying the row's cell list, a Tag object, a selection flag
 * and two Thickness values for an extra margin and a left correction. Each setter goes through
 * Set. TreeViewControlCategory extends it with child rows.
 */
using System.Collections.Generic;
using System.Windows;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.FabricationDialog.ViewModels
{
  public class TreeViewControlRow : NotifyPropertyChangedBase
  {
    #region Fields

    private List<TreeViewControlCell> values;
    private object tag;
    private Thickness additionalMargin;
    private Thickness leftCorrection;
    private bool isSelected;

    #endregion Fields

    #region Constructors

    public TreeViewControlRow() { }

    #endregion Constructors

    #region Items

    public Thickness AdditionalMargin
    {
      get { return additionalMargin; }
      set { this.Set(ref additionalMargin, value); }
    }

    public Thickness LeftCorrection
    {
      get { return leftCorrection; }
      set { this.Set(ref leftCorrection, value); }
    }

    /// <summary>
    /// Set only sees the list being replaced as a whole; adding or removing cells in place bypasses
    /// it.
    /// </summary>
    public List<TreeViewControlCell> Values
    {
      get { return values; }
      set { this.Set(ref values, value); }
    }

    public object Tag
    {
      get { return tag; }
      set { this.Set(ref tag, value); }
    }

    public bool IsSelected
    {
      get { return isSelected; }
      set { this.Set(ref isSelected, value); }
    }

    #endregion Items
  }
}
