/*
 * Wraps one ICommand so that callers run it through RunCommand and release it through
 * DisposeCommand, as CommandManager does.
 */
namespace SelsaRix.UploaderWcfServiceLibrary.Session
{
    public class CommandInvoker
    {
        private readonly ICommand command;

        public CommandInvoker(ICommand command)
        {
            this.command = command;
        }

        public void RunCommand()
        {
            command.Execute();
        }

        public void DisposeCommand()
        {
            command.CommandDispose();
        }
    }
}
