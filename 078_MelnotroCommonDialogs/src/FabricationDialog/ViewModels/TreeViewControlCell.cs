/*
 * One cell of a tree row, holding a raw Value, a separate BindValue, an optional DisplayValue
 * override and flags for first, last and updating state.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.FabricationDialog.ViewModels
{
  public class TreeViewControlCell : NotifyPropertyChangedBase
  {
    #region Fields

    private bool isLastCell;
    private bool isFirstCell;
    private bool isUpdating;
    private object valueField;
    private object bindValue;
    private object displayValue;

    #endregion Fields

    #region Items

    public bool IsLastCell
    {
      get { return isLastCell; }
      set { this.Set(ref isLastCell, value); }
    }

    public bool IsUpdating
    {
      get { return isUpdating; }
      set { this.Set(ref isUpdating, value); }
    }

    public bool IsFirstCell
    {
      get { return isFirstCell; }
      set { this.Set(ref isFirstCell, value); }
    }

    public object Value
    {
      get { return valueField; }
      // When Set reports a change, DisplayValue is raised too, because its getter falls back to
      // Value.
      set { if (this.Set(ref valueField, value)) this.RaisePropertyChanged(nameof(DisplayValue)); }
    }

    public object BindValue
    {
      get { return bindValue; }
      set { this.Set(ref bindValue, value); }
    }

    public object DisplayValue
    {
      // A null override shows the raw value. For example, Value 5 with no override reads as 5, and
      // setting DisplayValue to "5 mm" reads as that instead.
      get { return displayValue ?? valueField; }
      set { this.Set(ref displayValue, value); }
    }
    #endregion Items
  }
}
