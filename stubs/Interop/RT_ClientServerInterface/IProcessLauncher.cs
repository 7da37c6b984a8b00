// Stand-in for the host's interop interface RT_ClientServerInterface.IProcessLauncher.
namespace RT_ClientServerInterface
{
    public interface IProcessLauncher
    {
        void SendMessage(System.Text.StringBuilder argProcess, System.Text.StringBuilder argParameters, int argSize, IServerDocumentView argContext);
    }
}
