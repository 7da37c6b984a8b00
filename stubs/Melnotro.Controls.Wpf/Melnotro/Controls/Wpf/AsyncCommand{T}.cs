// Stand-in for the host's Melnotro.Controls.Wpf.AsyncCommand<T>: a command that runs an asynchronous action with a typed parameter.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Melnotro.Controls.Wpf
{
    public class AsyncCommand<T> : ICommand
    {
        private readonly Func<T, Task> execute;
        private readonly Func<T, bool> canExecute;

        // The two flags are the host's command options; this stand-in keeps no state for them.
        public AsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowMultipleExecution = false, bool useCommandManager = true)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute?.Invoke((T)parameter) ?? true;

        public Task ExecuteAsync(T parameter) => execute(parameter);

        public async void Execute(object parameter) => await ExecuteAsync((T)parameter);
    }
}
