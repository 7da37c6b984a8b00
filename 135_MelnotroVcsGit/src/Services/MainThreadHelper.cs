using System;
using System.Windows;

namespace Melnotro.Vcs.Git.Services
{
    /// <summary>Runs a call on the host's main thread, where the project documents may be read.</summary>
    public static class MainThreadHelper
    {
        public static T Invoke<T>(Func<T> func)
        {
            var dispatcher = Application.Current?.Dispatcher;
            return dispatcher == null || dispatcher.CheckAccess() ? func() : dispatcher.Invoke(func);
        }
    }
}
