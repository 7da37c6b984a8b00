// Stand-in for the host's interop interface SCHInterfaces.ISCHDocumentCommands: the editor commands of a schematic document.
namespace SCHInterfaces
{
    public interface ISCHDocumentCommands
    {
        void Zoom(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters);
    }
}
