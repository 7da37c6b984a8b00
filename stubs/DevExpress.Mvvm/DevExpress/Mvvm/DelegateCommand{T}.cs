// Stand-in for DevExpress.Mvvm.DelegateCommand<T>: a command that runs an action on its parameter.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Fires only through RaiseCanExecuteChanged, unlike DevExpress, which also relays WPF
        /// CommandManager requeries.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute?.Invoke((T)parameter) ?? true;

        public void Execute(object parameter) => execute((T)parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
