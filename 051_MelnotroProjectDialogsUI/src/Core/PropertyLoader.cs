/*
 * Wraps a value that loads asynchronously. The constructor starts the task factory at once, and
 * Value holds default(T) until the task completes. IsLoading is true while the task runs, so
 * bindings can show progress.
 */
using System;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.Core
{
    public class PropertyLoader<T> : NotifyPropertyChangedBase
    {
        private readonly Func<Task<T>> taskFactory;
        private T propertyValue;
        private bool isLoading;

        public PropertyLoader(Func<Task<T>> taskFactory)
        {
            this.taskFactory = taskFactory;
            Start();
        }

        public T Value
        {
            get { return propertyValue; }
            private set { Set(ref propertyValue, value); }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set { Set(ref isLoading, value); }
        }

        private void Start()
        {
           AsyncTaskRunner.RunAsync(CreateValue);
        }

        private async Task CreateValue()
        {
            IsLoading = true;
            try
            {
                // Invokes the factory once per loader and replaces Value only when the task
                // succeeds.
                Value = await taskFactory.Invoke();
            }
            finally
            {
                // Runs on failure too, so IsLoading does not stay true once the task has ended.
                IsLoading = false;
            }
        }
    }
}
