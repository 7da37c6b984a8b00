// Stand-in for the host's interop interface DXP.IServerDocumentView: the same view object as RT_ClientServerInterface.IServerDocumentView.
namespace DXP
{
    public interface IServerDocumentView : RT_ClientServerInterface.IServerDocumentView
    {
    }
}
