/*
 * A session command: Execute runs it, and CommandDispose releases what it holds.
 */
namespace SelsaRix.UploaderWcfServiceLibrary.Session
{
    public interface ICommand
    {
        void Execute();

        void CommandDispose();
    }
}
