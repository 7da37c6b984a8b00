// Stand-in for the host's Melnotro.Controls.Wpf.AsyncCommand<T>: a command that runs an asynchronous action with a typed parameter.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Melnotro.Controls.Wpf
{
    public class AsyncCommand<T> : ICommand
    {
        private readonly Func<T, Task> performActionAsync;
        private readonly Func<T, bool> canExecuteFn;
        private readonly bool allowConcurrentExecutions;
        private bool isExecuting;

        // Cancellation is the host's option for a cancel button; this stand-in keeps no state for it.
        public AsyncCommand(Func<T, Task> performActionAsync, Func<T, bool> canExecuteFn = null, bool allowCancellation = false, bool allowConcurrentExecutions = true)
        {
            this.performActionAsync = performActionAsync;
            this.canExecuteFn = canExecuteFn;
            this.allowConcurrentExecutions = allowConcurrentExecutions;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => (allowConcurrentExecutions || !isExecuting) && (canExecuteFn?.Invoke((T)parameter) ?? true);

        public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();

        public async Task ExecuteAsync(T parameter)
        {
            if (!allowConcurrentExecutions && isExecuting)
                return;
            isExecuting = true;
            try
            {
                await performActionAsync(parameter);
            }
            finally
            {
                isExecuting = false;
            }
        }

        public async void Execute(object parameter) => await ExecuteAsync((T)parameter);
    }
}
