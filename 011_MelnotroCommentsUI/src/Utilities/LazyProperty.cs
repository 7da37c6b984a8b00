/*
 * Wraps an asynchronous loader so that a bindable value fetches itself once, on first read, and
 * raises a change notification when the result arrives. IsLoading is notified before and after the
 * load. Cancel keeps a late result from being stored.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;

namespace Melnotro.Comments.UI.Utilities
{
    /// <summary>
    /// Loading starts on the first read of Value, which returns default until the task completes.
    /// A failed load leaves Value default.
    /// </summary>
    public class LazyProperty<T> : NotifyPropertyChangedBase
    {
        private readonly Func<CancellationToken, Task<T>> taskFactory;
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private T propertyValue;
        private bool isLoading;
        private bool isStarted;

        public LazyProperty(Func<CancellationToken, Task<T>> taskFactory)
        {
            this.taskFactory = taskFactory;
        }

        public T Value
        {
            get
            {
                // isStarted is set before loading begins, so later reads never start a second
                // load, even after a failure or a cancellation.
                if(!isStarted)
                {
                    isStarted = true;
                    // The task is discarded here because Load handles its own exceptions.
                    _ = Load();
                }
                return propertyValue;
            }
        }

        public bool IsLoading
        {
            get => isLoading;
            private set => Set(ref isLoading, value);
        }

        public void Cancel()
        {
            cancellation.Cancel();
        }

        private async Task Load()
        {
            IsLoading = true;
            try
            {
                var value = await taskFactory(cancellation.Token);
                // A result that arrives after Cancel is dropped, leaving Value at default.
                if(!cancellation.IsCancellationRequested)
                {
                    propertyValue = value;
                    RaisePropertyChanged(nameof(Value));
                }
            }
            catch(Exception e)
            {
                // Exceptions from the loader, including cancellation, are logged and not rethrown.
                Melnotro.Dxp.Classes.Logger.Error(e.ToString());
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
