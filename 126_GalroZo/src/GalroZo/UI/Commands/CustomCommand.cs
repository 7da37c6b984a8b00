using System;
using System.Windows.Input;

namespace GalroZo.UI.Commands
{
    /// <summary>
    /// A command that runs an action and can always run.
    /// </summary>
    public class CustomCommand : ICommand
    {
        private readonly Action _execute;

        public CustomCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();
    }
}
