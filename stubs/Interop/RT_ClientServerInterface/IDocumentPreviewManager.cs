// Stand-in for the host's interop interface RT_ClientServerInterface.IDocumentPreviewManager.
namespace RT_ClientServerInterface
{
    public interface IDocumentPreviewManager
    {
        IPreviewImage CreatePreviewImage();
    }
}
