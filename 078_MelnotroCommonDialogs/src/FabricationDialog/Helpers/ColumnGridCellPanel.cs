/*
 * Widens each FrameworkElement child to the panel's arranged width by setting its Width, then lets
 * the Grid arrange them as usual.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Common.Dialogs.FabricationDialog.Helpers
{
  public class ColumnGridCellPanel : Grid
  {
    protected override Size ArrangeOverride(Size arrangeSize)
    {
      foreach (UIElement child in Children)
      {
        if (child is FrameworkElement fe)
        {
			fe.Width = arrangeSize.Width;
        }
      }

      return base.ArrangeOverride(arrangeSize);
    }
  }
}
