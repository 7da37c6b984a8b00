using System;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Represents a command that executes a delegate and is always executable
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action action;

        /// <summary>
        /// Initializes a new instance of the DelegateCommand class
        /// </summary>
        /// <param name="action">The action to execute</param>
        public DelegateCommand(Action action)
        {
            this.action = action;
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked
        /// </summary>
        /// <param name="parameter">Data used by the command
        /// If the command does not require data to be passed, 
        /// this object can be set to null
        /// </param>
        public void Execute(object parameter)
        {
            // A null action makes Execute do nothing instead of throwing.
            action?.Invoke();
        }

        /// <summary>
        /// Defines the method that determines whether the command can 
        /// execute in its current state.
        /// </summary> 
        /// <param name="parameter">Data used by the command.
        /// If the command does not require data to be passed, 
        /// this object can be set to null
        /// </param>
        /// <returns>true if command can be executed; otherwise, false</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Event that indicates whether the execution state of the command has changed.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Accessors are empty because the state never changes, so handlers are not stored.
            add { }
            remove { }
        }
    }
}
