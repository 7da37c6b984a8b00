using System.Windows;

namespace Melnotro.LayerStackManager.UI.ViewModels.Board.Models
{
  /// <summary>
  /// One cell of the board summary column.
  /// </summary>
  public class InfoColumnViewModel
  {
    public InfoColumnViewModel(string text)
    {
      Text = text;
    }

    public string Text { get; }

    public HorizontalAlignment Alignment { get; set; } = HorizontalAlignment.Left;
  }
}
