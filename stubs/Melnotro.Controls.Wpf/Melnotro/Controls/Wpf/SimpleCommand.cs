// Stand-in for the host's Melnotro.Controls.Wpf.SimpleCommand: a command from an action and an optional condition.
using System;
using System.Windows.Input;

namespace Melnotro.Controls.Wpf
{
    public class SimpleCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public SimpleCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        private EventHandler canExecuteChanged;

        public event EventHandler CanExecuteChanged
        {
            add { canExecuteChanged += value; CommandManager.RequerySuggested += value; }
            remove { canExecuteChanged -= value; CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => canExecute?.Invoke() ?? true;

        public void Execute(object parameter) => execute();

        public void RaiseCanExecuteChanged() => canExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
