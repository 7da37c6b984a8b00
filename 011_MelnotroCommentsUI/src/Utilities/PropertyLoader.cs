/*
 * Holds a value that loads asynchronously and exposes Value and IsLoading for binding. Loading
 * starts in the constructor through AsyncTaskRunner, and IsLoading is true while the factory's
 * task runs. IsLoading is reset in finally even if the task fails, which leaves Value at its
 * default.
 */
using System;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;

namespace Melnotro.Comments.UI.Utilities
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
            get => propertyValue;
            private set => Set(ref propertyValue, value);
        }

        public bool IsLoading
        {
            get => isLoading;
            set => Set(ref isLoading, value);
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
                Value = await taskFactory();
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
