// Stand-in for the host's Melnotro.Controls.Wpf.AsyncCommand: a command that runs an asynchronous action.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Melnotro.Controls.Wpf
{
    public class AsyncCommand : ICommand
    {
        private readonly Func<Task> execute;
        private readonly Func<bool> canExecute;

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute?.Invoke() ?? true;

        public Task ExecuteAsync(object parameter) => execute();

        public async void Execute(object parameter) => await ExecuteAsync(parameter);
    }
}
