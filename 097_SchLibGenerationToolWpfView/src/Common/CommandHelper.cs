using System.Windows.Input;

namespace SchLibGenerationTool.Common
{
    public static class CommandHelper
    {
        /// <summary>
        /// Runs the command when there is one and it can run; says whether it ran.
        /// </summary>
        public static bool TryExecute(this ICommand command, object parameter = null)
        {
            if (command == null || !command.CanExecute(parameter))
            {
                return false;
            }

            command.Execute(parameter);
            return true;
        }
    }
}
