/*
 * Hosts named WPF views inside a WinForms control, keeping all of them in one Grid and showing
 * only the active one by toggling Visibility. AddChild registers each view hidden. ActivateChild,
 * by name or by a view model's ModelId, hides the previous view and shows the new one, tells the
 * outgoing and incoming views about the switch, optionally rebinds, and queues a reload on the
 * dispatcher. A window hook installed at layout time forwards F11 to the current view and, while
 * SupressSpecialKeys is set, swallows Enter and Escape. Dispose empties the grid and disposes each
 * registered view that implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Server.Implementation.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Server
{
  public class IndexedElementHost : ElementHost, IViewHost
  {
    #region View and ViewModel is currently active
    public IView CurrentView { get; internal set; }

    public IViewModel CurrentViewModel { get; internal set; }
    #endregion

    public bool SupressSpecialKeys { get; internal set; }

    private bool disposed = false;
    /// <summary>
    /// The one view currently shown; it stays null until the first ActivateChild call.
    /// </summary>
    private FrameworkElement activeChild;
    /// <summary>
    /// Maps names to views; every entry is also a child of holder, and AddChild and RemoveChild
    /// update both together.
    /// </summary>
    private readonly Dictionary<string, FrameworkElement> elements = new Dictionary<string, FrameworkElement>();
    private readonly Grid holder = new Grid { VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch };

    public IndexedElementHost()
    {
      // All views sit in one stretched Grid, so switching the visible view never replaces the
      // ElementHost's Child.
      Child = holder;
      Dock = DockStyle.Fill;
      AccessibleName = IndexedElementHost.InteractivePropertiesHost;
    }

    protected override void InitLayout()
    {
      base.InitLayout();
      // The HwndSource exists only once the grid is connected to a window, so the hook is added at
      // layout time; if there is no source yet, no hook is installed.
      var source = PresentationSource.FromVisual(holder) as System.Windows.Interop.HwndSource;
      source?.AddHook(this.WndProc);
    }

    public void AddChild(string name, FrameworkElement child)
    {
      // The view is hidden even when the name is already taken; in that case the new element is
      // not added and the earlier one stays registered.
      child.Visibility = Visibility.Hidden;
      if (!elements.ContainsKey(name))
      {
        elements.Add(name, child);
        holder.Children.Add(child);
      }
    }

    public void RemoveChild(string name)
    {
      if (elements.TryGetValue(name, out FrameworkElement child))
      {
        elements.Remove(name);
        holder.Children.Remove(child);
      }
    }

    public bool HasChild(string name)
    {
      if (string.IsNullOrEmpty(name))
      {
        return false;
      }

      return elements.ContainsKey(name);
    }

    public bool ContainsView(IView view)
    {
      if (view is not FrameworkElement elem)
      {
        return false;
      }

      return holder.Children.Contains(elem);
    }

    public void ActivateChild(string name)
    {
      // An unknown name throws KeyNotFoundException, so callers can check HasChild first.
      var newChild = elements[name];
      ActivateChild(newChild, null, false);
    }

    public void ActivateChild(IViewModel model, bool bind)
    {
      var newChild = elements[model.ModelId];
      ActivateChild(newChild, model, bind);
    }

    public void ReinitContent()
    {
      Child = null;
      Child = holder;
    }

    private void ActivateChild(FrameworkElement childToActivate, IViewModel model, bool bind)
    {
      // Reactivating the view that is already active keeps it shown and calls
      // OnUpdateViewAssignedToPanel instead of the unassign and assign pair.
      bool updateView = childToActivate != activeChild;

      if (activeChild != null && updateView)
      {
        activeChild.Visibility = Visibility.Hidden;
        childToActivate.Visibility = Visibility.Visible;
      }

      if (updateView)
      {
        CurrentView?.OnViewUnassignedFromPanel();
      }

      activeChild = childToActivate;
      // Covers the first activation, when there is no previous view to swap with, so the view
      // hidden by AddChild still becomes visible.
      if (activeChild.Visibility != Visibility.Visible)
      {
        activeChild.Visibility = Visibility.Visible;
      }

      CurrentView = activeChild as IView;
      CurrentViewModel = model;

      if (CurrentView != null)
      {
        if (bind)
        {
          CurrentView.ReBind(model);
        }

        if (updateView)
        {
          CurrentView.OnViewAssignedToPanel();
        }
        else
        {
          CurrentView.OnUpdateViewAssignedToPanel();
        }

        // Captured in a local so the deferred lambda reloads this view even if CurrentView changes
        // before it runs.
        var view = CurrentView;
        // Check the flag in the view-model (Ctrl+Tab fix before it got added there)
        if (CurrentView.ViewModel.IsUpdating)
        {
          // Make sure that when a view is known to be dirty it will get refreshed without the need for another domain notification
          DeferredDispatcherQueueHelper.CancelAllScheduledActions(Dispatcher.CurrentDispatcher, "IndexedElementHost");
          DeferredDispatcherQueueHelper.ExecuteImmediatelyWithInputPriority(Dispatcher.CurrentDispatcher, () => view.Reload(true));
        }
        else
        {
          // Otherwise a non-forced reload is queued under the same "IndexedElementHost" key that
          // the dirty branch above cancels.
          DeferredDispatcherQueueHelper.ScheduleForContextIdle(Dispatcher.CurrentDispatcher, "IndexedElementHost", () => view.Reload(false));
        }
      }
    }

    private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      if (msg == IndexedElementHost.WM_KEYDOWN)
      {
        var key = System.Windows.Input.KeyInterop.KeyFromVirtualKey(wParam.ToInt32());
        if (key == System.Windows.Input.Key.F11)
        {
          if (CurrentView is Visual source)
          {
            // Marking the message handled stops its default processing; the key is raised instead
            // as a WPF KeyDown event on the current view.
            handled = true;
            var e = new System.Windows.Input.KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, PresentationSource.FromVisual(source), 0, key);
            CurrentView?.RaiseKeyDownEvent(e);
          }
        }
      }

      // While SupressSpecialKeys is set, Enter or Escape carried by this message is marked handled
      // and goes no further.
      if (SupressSpecialKeys && msg == 45086)
      {
        var key = (Keys)wParam.ToInt32();
        if (key == Keys.Enter || key == Keys.Escape)
        {
          handled = true;
        }
      }

      return hwnd;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposed)
      {
        return;
      }

      if (disposing)
      {
        holder.Children.Clear();
        // Each entry is removed before its view is disposed, so the dictionary shrinks on every
        // pass and the loop ends.
        while (elements.Count > 0)
        {
          var keyValuePair = elements.First();
          elements.Remove(keyValuePair.Key);
          (keyValuePair.Value as IDisposable)?.Dispose();
        }
      }

      disposed = true;
      base.Dispose(disposing);
    }

    /// <summary>
    /// Drops the view-model reference and clears the view's bindings, but leaves the view
    /// registered and still active.
    /// </summary>
    public void ClearHost()
    {
      CurrentViewModel = null;
      CurrentView?.ClearBindings();
    }

    private const int WM_KEYDOWN = 0x0100;

    private static string InteractivePropertiesHost = "InteractivePropertiesHost";
  }
}
