// Stand-in for the host's interop interface RT_ClientServerInterface.IProcessControl.
namespace RT_ClientServerInterface
{
    public interface IProcessControl
    {
        void PreProcess(IServerDocumentView view, System.Text.StringBuilder parameters);
        void PostProcess(IServerDocumentView view, System.Text.StringBuilder parameters);
        void PreProcess(object document, System.Text.StringBuilder parameters);
        void PostProcess(object document, System.Text.StringBuilder parameters);
        int GetProcessDepth();
    }
}
