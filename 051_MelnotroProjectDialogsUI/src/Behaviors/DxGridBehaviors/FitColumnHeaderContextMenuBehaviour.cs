/*
 * Opens a grid view's shared header context menu when the right mouse button is released over a
 * column header. OnAttached subscribes to MouseRightButtonUp and OnDetaching unsubscribes, so the
 * handler lives only while attached. The handler takes the view from the header's data context,
 * finds the GridCommonContextMenuActionsBehavior attached to that view, and opens its
 * HeaderContextMenu placed on the view.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Behaviors;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Melnotro.ProjectDialogs.UI.Behaviors.DxGridBehaviors
{
  public class FitColumnHeaderContextMenuBehaviour : Behavior<FitColumnHeader>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      AssociatedObject.MouseRightButtonUp += AssociatedObject_MouseRightButtonUp;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.MouseRightButtonUp -= AssociatedObject_MouseRightButtonUp;
      base.OnDetaching();
    }

    private void AssociatedObject_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
      // A null data context passes the cast and makes the handler return, while a data context of
      // another type makes the cast throw.
      var headerData = (HeadersData)AssociatedObject.DataContext;
      if (headerData == null)
        return;

      var view = (GridTableView)headerData.View;
      OpenMenuFromCommonActionsBehavior(view);
    }

    private void OpenMenuFromCommonActionsBehavior(GridTableView view)
    {
      var commonContextMenuActionsBehaviour = Interaction.GetBehaviors(view).OfType<GridCommonContextMenuActionsBehavior>().FirstOrDefault();
      // A view without that behavior has no header menu to open, so the click ends in an
      // InvalidOperationException.
      if (commonContextMenuActionsBehaviour == null)
        throw new InvalidOperationException("This behavior can be attached only to a view which has GridCommonContextMenuActionsBehavior");

      var menu = (ContextMenu)commonContextMenuActionsBehaviour.HeaderContextMenu;
      menu.PlacementTarget = view;
      menu.IsOpen = true;
    }
  }
}
