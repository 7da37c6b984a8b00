/*
 * Attached to an element, it sends PageUp and PageDown keys and Ctrl or Shift mouse-wheel input to
 * a ScrollViewer found by name, but only while the pointer is over that viewer. Keys and
 * Ctrl+wheel run the bound zoom commands through ZoomHelper, and Shift+wheel scrolls horizontally.
 * The handlers sit on preview events, hooked in OnAttached and removed in OnDetaching, so they see
 * input before the element's own handlers do.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Behaviors
{
  public class PassScrollToControlBehavior : Behavior<UIElement>
  {
    /// <summary>
    /// Name of an ancestor ScrollViewer, used by the key path only when ChildControlName is empty.
    /// </summary>
    public static readonly DependencyProperty ParentControlNameProperty =
      DependencyProperty.Register("ParentControlName", typeof(string), typeof(PassScrollToControlBehavior), new FrameworkPropertyMetadata(null));

    /// <summary>
    /// Name of a descendant ScrollViewer. It takes priority in the key path and is the only lookup
    /// the wheel path uses.
    /// </summary>
    public static readonly DependencyProperty ChildControlNameProperty =
      DependencyProperty.Register("ChildControlName", typeof(string), typeof(PassScrollToControlBehavior), new FrameworkPropertyMetadata(null));

    /// <summary>
    /// Runs on PageUp and on a forward wheel with Ctrl held.
    /// </summary>
    public static readonly DependencyProperty ZoomInCommandProperty =
      DependencyProperty.Register("ZoomInCommand", typeof(ICommand), typeof(PassScrollToControlBehavior), new FrameworkPropertyMetadata(null));

    /// <summary>
    /// Runs on PageDown and on a backward wheel with Ctrl held.
    /// </summary>
    public static readonly DependencyProperty ZoomOutCommandProperty =
      DependencyProperty.Register("ZoomOutCommand", typeof(ICommand), typeof(PassScrollToControlBehavior), new FrameworkPropertyMetadata(null));

    public string ParentControlName
    {
      get { return (string)GetValue(ParentControlNameProperty); }
      set { SetValue(ParentControlNameProperty, value); }
    }

    public string ChildControlName
    {
      get { return (string)GetValue(ChildControlNameProperty); }
      set { SetValue(ChildControlNameProperty, value); }
    }

    public ICommand ZoomInCommand
    {
      get { return (ICommand)GetValue(ZoomInCommandProperty); }
      set { SetValue(ZoomInCommandProperty, value); }
    }

    public ICommand ZoomOutCommand
    {
      get { return (ICommand)GetValue(ZoomOutCommandProperty); }
      set { SetValue(ZoomOutCommandProperty, value); }
    }

    protected override void OnAttached()
    {
      base.OnAttached();

      AssociatedObject.PreviewMouseWheel += PreviewMouseWheel;
      AssociatedObject.PreviewKeyDown += PreviewKeyDown;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.PreviewMouseWheel -= PreviewMouseWheel;
      AssociatedObject.PreviewKeyDown -= PreviewKeyDown;

      base.OnDetaching();
    }

    private void PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Key.Next and Key.Prior are PageDown and PageUp; every other key leaves here untouched.
      switch (e.Key)
      {
        case Key.Next:
        case Key.Prior:
          break;

        default:
          return;
      }

      // The viewer is looked up on each key press rather than cached, so a viewer that appears in
      // the tree later is still found.
      var child = !string.IsNullOrEmpty(ChildControlName)
        ? GetControlHelper.GetDescendantByTypeAndName<ScrollViewer>(AssociatedObject, ChildControlName)
        : GetControlHelper.FindParent<ScrollViewer>(AssociatedObject, ParentControlName);

      if (child == null)
        return;

      // Away from the viewer, the key keeps its normal handling.
      if (!child.IsMouseOver)
        return;

      if (e.Key == Key.Next || e.Key == Key.Prior)
        ZoomHelper.ProcessZoom(sender, e, child, ZoomInCommand, ZoomOutCommand);
    }

    private void PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Modifier state is read from the keyboard, not from the event. With both Ctrl and Shift
      // held, zoom wins.
      bool isControlKeyPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
      bool isShiftKeyPressed = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

      if (!isControlKeyPressed && !isShiftKeyPressed)
        return;

      // There is no parent fallback here: an empty or unset ChildControlName finds nothing, and
      // the wheel keeps its normal routing.
      var child = GetControlHelper.GetDescendantByTypeAndName<ScrollViewer>(AssociatedObject, ChildControlName);

      if (child == null)
        return;

      if (!child.IsMouseOver)
        return;

      if (isControlKeyPressed)
      {
        // Zooms the found viewer, as the key path does.
        ZoomHelper.ProcessZoom(sender, e, child, ZoomInCommand, ZoomOutCommand);
      }
      else if (isShiftKeyPressed)
      {
        // Does nothing unless the viewer is currently showing a horizontal scroll bar.
        ZoomHelper.ProcessHorizontalScroll(sender, e, child);
      }
    }
  }
}
