// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.RelayCommand<T>: a command with a typed parameter.
using System;
using System.Windows.Input;

namespace Melnotro.Controls.Wpf
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        private readonly bool requeryOnCommandManager = true;
        private EventHandler canExecuteChanged;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>Without the command manager's requery, CanExecuteChanged is raised by RaiseCanExecuteChanged only.</summary>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute, bool requeryOnCommandManager)
            : this(execute, canExecute)
        {
            this.requeryOnCommandManager = requeryOnCommandManager;
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute, bool? useCommandManager)
            : this(execute, canExecute != null ? t => canExecute(t) : (Func<T, bool>)null, useCommandManager ?? true)
        {
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                canExecuteChanged += value;
                if (requeryOnCommandManager)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                canExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        public void RaiseCanExecuteChanged() => canExecuteChanged?.Invoke(this, EventArgs.Empty);

        public bool CanExecute(object parameter) => OnCanExecute(parameter);

        public void Execute(object parameter) => OnExecute(parameter);

        protected virtual bool OnCanExecute(object parameter) => canExecute?.Invoke((T)parameter) ?? true;

        protected virtual void OnExecute(object parameter) => execute((T)parameter);
    }
}
