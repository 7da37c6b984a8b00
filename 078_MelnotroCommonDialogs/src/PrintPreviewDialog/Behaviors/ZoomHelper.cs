/*
 * Zooms and scrolls a ScrollViewer whose content Canvas holds a bordering Canvas, whose first
 * child is the Canvas being zoomed. Both zoom methods record the pointer position on the inner
 * canvas and in the viewer, along with the inner canvas size. They then run the zoom command and
 * force a layout pass. If a scroll bar is showing, they scroll so the canvas point under the
 * pointer stays there. The horizontal scroll moves the offset by the wheel delta, kept within the
 * scrollable range.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.Controls.Wpf;
using ScrollViewer = Melnotro.Controls.Wpf.ScrollViewer;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Behaviors
{
  internal static class ZoomHelper
  {
    public static void ProcessZoom(object sender, KeyEventArgs e, ScrollViewer scrollViewer, ICommand zoomInCommand, ICommand zoomOutCommand)
    {
      if (scrollViewer == null || !scrollViewer.IsVisible)
        return;

      // The bordering canvas is the first Canvas among the content's children; the zoomed canvas
      // must be its first child, or the result is null.
      var borderingCanvas = (scrollViewer.Content as Canvas)?.Children.OfType<UIElement>().FirstOrDefault(c => c is Canvas) as Canvas;
      var originalCanvas = borderingCanvas?.Children.OfType<UIElement>().FirstOrDefault() as Canvas;

      // Taken before the command runs, so these describe the old zoom.
      var mousePosition = Mouse.GetPosition(originalCanvas);
      var currentMousePosition = Mouse.GetPosition(scrollViewer);
      var originWidth = originalCanvas?.ActualWidth ?? 0;
      var originHeight = originalCanvas?.ActualHeight ?? 0;

      // PageDown zooms out and PageUp zooms in. A command that cannot run is skipped, but the
      // realignment below still runs and the key is still marked handled.
      if (e.Key == Key.Next)
      {
        if (zoomOutCommand != null && zoomOutCommand.CanExecute(sender))
          zoomOutCommand.Execute(sender);
      }

      if (e.Key == Key.Prior)
      {
        if (zoomInCommand != null && zoomInCommand.CanExecute(sender))
          zoomInCommand.Execute(sender);
      }

      // Makes the new canvas size and the scroll bar state current before they are read.
      scrollViewer.UpdateLayout();

      if (scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible
      || scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
      {
        var relativeTransform = originalCanvas.TransformToAncestor(borderingCanvas);
        var scaleTransform = new ScaleTransform(originalCanvas.ActualWidth / originWidth, originalCanvas.ActualHeight / originHeight);
        // For example, with the pointer at 100 on the canvas and the canvas 10 into its border,
        // the point is 110. A scale of 600/400 = 1.5 gives 165, and subtracting the pointer's 40
        // in the viewer gives an offset of 125.
        var relativePosition = scaleTransform.Transform(relativeTransform.Transform(mousePosition)) - currentMousePosition;

        scrollViewer.ScrollToHorizontalOffset(relativePosition.X);
        scrollViewer.ScrollToVerticalOffset(relativePosition.Y);
      }

      e.Handled = true;
    }

    public static void ProcessZoom(object sender, MouseWheelEventArgs e, ScrollViewer scrollViewer, ICommand zoomInCommand, ICommand zoomOutCommand)
    {
      if (scrollViewer == null || !scrollViewer.IsVisible)
        return;

      var borderingCanvas = (scrollViewer.Content as Canvas)?.Children.OfType<UIElement>().FirstOrDefault(c => c is Canvas) as Canvas;
      var originalCanvas = borderingCanvas?.Children.OfType<UIElement>().FirstOrDefault() as Canvas;

      var mousePosition = e.GetPosition(originalCanvas);
      var currentMousePosition = e.GetPosition(scrollViewer);
      var originWidth = originalCanvas?.ActualWidth ?? 0;
      var originHeight = originalCanvas?.ActualHeight ?? 0;

      // Unlike the key version, a missing or disabled command returns at once and leaves the event
      // unhandled. A delta of zero runs no command but still realigns.
      if (e.Delta > 0)
      {
        if (zoomInCommand == null || !zoomInCommand.CanExecute(sender))
          return;
        zoomInCommand.Execute(sender);
      }

      if (e.Delta < 0)
      {
        if (zoomOutCommand == null || !zoomOutCommand.CanExecute(sender))
          return;
        zoomOutCommand.Execute(sender);
      }

      scrollViewer.UpdateLayout();

      if (scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible
        || scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
      {
        var relativeTransform = originalCanvas.TransformToAncestor(borderingCanvas);
        var scaleTransform = new ScaleTransform(originalCanvas.ActualWidth / originWidth, originalCanvas.ActualHeight / originHeight);
        var relativePosition = scaleTransform.Transform(relativeTransform.Transform(mousePosition)) - currentMousePosition;

        scrollViewer.ScrollToHorizontalOffset(relativePosition.X);
        scrollViewer.ScrollToVerticalOffset(relativePosition.Y);
      }

      e.Handled = true;
    }

    public static void ProcessHorizontalScroll(object sender, MouseWheelEventArgs e, ScrollViewer scrollViewer)
    {
      // Without a horizontal bar, the event is left unhandled and routes on.
      if (scrollViewer == null || !scrollViewer.IsVisible || scrollViewer.ComputedHorizontalScrollBarVisibility != Visibility.Visible)
        return;

      // A positive delta raises the offset. For example, offset 50 plus 120 is 170, which is
      // capped at a scrollable width of 150.
      double offset = scrollViewer.HorizontalOffset + e.Delta;

      offset = Math.Max(offset, 0);
      offset = Math.Min(offset, scrollViewer.ScrollableWidth);

      scrollViewer.ScrollToHorizontalOffset(offset);

      e.Handled = true;
    }
  }
}
