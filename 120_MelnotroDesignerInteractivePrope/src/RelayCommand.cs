/*
 * Extends the generic relay command with a suspend switch and reports each execution, by command
 * name, to the owning view model.
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class RelayCommand : RelayCommand<object>
    {
        private readonly IViewModel viewModel;
        private readonly string commandName;
        /// <summary>
        /// A single flag, not a count: two Suspend calls are undone by one Resume.
        /// </summary>
        private bool suspended;

        /// <summary>
        /// Adapts parameterless delegates to the object-taking form; a null delegate stays null, so
        /// the base sees none.
        /// </summary>
        public RelayCommand(Action execute, Func<bool> canExecute, string commandName, IViewModel viewModel,
            bool? useCommandManager)
            : this(execute != null ? obj => execute() : (Action<object>)null,
                canExecute != null ? o => canExecute() : (Predicate<object>)null, commandName, viewModel, useCommandManager)
        {
        }

        /// <summary>
        /// Passes null for useCommandManager, leaving the choice to the base class.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute, string commandName,
            IViewModel viewModel)
            : this(execute, canExecute, commandName, viewModel, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute, string commandName,
            IViewModel viewModel, bool? useCommandManager)
            : base(execute, canExecute, useCommandManager)
        {
            this.viewModel = viewModel;
            this.commandName = commandName;
        }

        protected override bool OnCanExecute(object parameters)
        {
            if (suspended)
            {
                return false;
            }

            return base.OnCanExecute(parameters);
        }

        protected override void OnExecute(object parameters)
        {
            if (suspended)
            {
                return;
            }

            // The view model hears of the command only after the base action has run, and never
            // while suspended.
            base.OnExecute(parameters);
            
            viewModel.ViewCommandInvoked(commandName);
        }

        public void Suspend()
        {
            suspended = true;
        }

        public void Resume()
        {
            suspended = false;
        }
    }
}
