/*
 * Describes one column of the tree grid: the field it shows, its header, single and multi-value
 * converters, first and last position flags, a resize permission and two widths. A header that is
 * a string also becomes the base DisplayName, and new columns start visible.
 */
using System.Windows.Data;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.FabricationDialog.ViewModels
{
  public class TreeViewControlColumn : ColumnDisplayViewModel
  {
    #region Fields

    private IValueConverter converter;
    private IMultiValueConverter converter2;
    private string field;
    private object header;
    private bool isFirstColumn;
    private bool isLastColumn;
    private int width;
    /// <summary>
    /// Columns are resizable unless a caller turns this off.
    /// </summary>
    private bool allowResize = true;
    private int actualWidth;
    #endregion Fields

    #region Constructors

    public TreeViewControlColumn()
    {
      IsVisible = true;
    }

    #endregion Constructors

    #region Items

    /// <summary>
    /// The column thumb reads this as its base width when a drag starts and writes the dragged
    /// result to Width, so the two can differ.
    /// </summary>
    public int ActualWidth
    {
      get { return actualWidth; }
      set { this.Set(ref actualWidth, value); }
    }

    public IValueConverter Converter
    {
      get { return converter; }
      set { this.Set(ref converter, value); }
    }

    public IMultiValueConverter Converter2
    {
      get { return converter2; }
      set { this.Set(ref converter2, value); }
    }

    public string Field
    {
      get { return field; }
      set { this.Set(ref field, value); }
    }

    public object Header
    {
      get { return header; }
      set
      {
        this.Set(ref header, value);
        // A header that is not a string sets DisplayName to null, while the header object itself
        // is kept.
        DisplayName = value as string;
      }
    }

    public bool IsFirstColumn
    {
      get { return isFirstColumn; }
      set { this.Set(ref isFirstColumn, value); }
    }

    public bool IsLastColumn
    {
      get { return isLastColumn; }
      set { this.Set(ref isLastColumn, value); }
    }

    public bool AllowResize
    {
      get { return allowResize; }
      set { this.Set(ref allowResize, value); }
    }

    public int Width
    {
      get { return width; }
      set { this.Set(ref width, value); }
    }

    #endregion Items
  }
}
