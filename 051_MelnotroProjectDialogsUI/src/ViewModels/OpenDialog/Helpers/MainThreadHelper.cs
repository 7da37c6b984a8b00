/*
 * Runs delegates on the WPF application's dispatcher thread. A delegate is called directly when
 * already on that thread; otherwise Dispatcher.Invoke blocks until it finishes.
 */
using System;
using System.Windows;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers
{
    public static class MainThreadHelper
    {
        public static T Invoke<T>(Func<T> action)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                return action.Invoke();
            }
            return Application.Current.Dispatcher.Invoke<T>(action);
        }

        public static void Invoke(Action action)
        {
            // Wraps the action in a function that returns null, so both overloads share one path.
            MainThreadHelper.Invoke<object>(() =>
            {
                action.Invoke();
                return null;
            });
        }
    }
}
