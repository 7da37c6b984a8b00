/*
 * Adapts a CommandReceiver to ICommand: Execute runs the receiver, and CommandDispose nulls its
 * ImportData and SendFiles delegates, so a later run skips both calls.
 */
using SelsaRix.GarmeTia.Models.SelsaRixDocument;

namespace SelsaRix.UploaderWcfServiceLibrary.Session
{
    public class HandleCommand : ICommand
    {
        private readonly CommandReceiver commandReceiver;

        public HandleCommand(CommandReceiver receiver)
        {
            commandReceiver = receiver;
        }

        public void Execute()
        {
            commandReceiver.RunCommand();
        }

        public void CommandDispose()
        {
            commandReceiver.ImportData = null;
            commandReceiver.SendFiles = null;
        }
    }
}
