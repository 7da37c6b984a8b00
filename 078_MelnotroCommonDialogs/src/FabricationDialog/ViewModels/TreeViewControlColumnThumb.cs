/*
 * Lets the user resize a tree column by dragging. Pressing the thumb records the pointer position
 * relative to the enclosing TreeViewControl and the column's ActualWidth. Each drag move sets the
 * column's Width to that width plus the horizontal pointer offset, clamped to a fixed range. It
 * then asks the ColumnGridLayoutPanels under the control to measure again so the rows lay out at
 * the new width.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Melnotro.Common.Dialogs.FabricationDialog.Helpers;

namespace Melnotro.Common.Dialogs.FabricationDialog.ViewModels
{
  public class TreeViewControlColumnThumb : Thumb
  {
    #region Constants

    /// <summary>
    /// Bounds applied to every dragged width.
    /// </summary>
    private const int MaxColumnWidth = 800;
    private const int MinColumnWidth = 20;

    #endregion Constants

    #region Fields

    private int originalWidth;
    private Point originThumbPoint;
    private int prevDiff;

    #endregion Fields

    #region Properties

    public TreeViewControl TreeViewControl
    {
      get
      {
        // Looked up on each access, so it follows the thumb's current place in the tree.
        return LayoutHelperEx.FindParentObject<TreeViewControl>(this);
      }
    }

    #endregion Properties

    protected void InvalidateColumnsMeasure()
    {
      LayoutHelperEx.ForEachElement(TreeViewControl, (fe) =>
      {
        if (fe is ColumnGridLayoutPanel clgp)
        {
          clgp.InvalidateMeasure();
        }
      });
    }

    #region Event Handling

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);

      // Recording the start point against the control rather than the thumb keeps the offset
      // steady while the thumb itself moves.
      originThumbPoint = e.GetPosition(TreeViewControl);

      TreeViewControlColumn column = DataContext as TreeViewControlColumn;
      if (column != null)
      {
        originalWidth = column.ActualWidth;
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      if (!IsDragging)
        return;

      Point point = e.GetPosition(TreeViewControl);
      // Truncated to whole pixels, so sub-pixel moves give the same diff and are skipped below.
      int diff = (int)(point.X - originThumbPoint.X);

      if (prevDiff != diff)
      {
        TreeViewControlColumn column = DataContext as TreeViewControlColumn;
        if (column != null)
        {
          // For example, with a start width of 100, a move of -120 gives -20, which is clamped up
          // to 20; a move of +900 gives 1000, which is clamped down to 800.
          column.Width = Math.Min(MaxColumnWidth, Math.Max(MinColumnWidth, originalWidth + diff));
          InvalidateColumnsMeasure();
        }

        prevDiff = diff;
      }
    }

    #endregion Event Handling
  }
}
