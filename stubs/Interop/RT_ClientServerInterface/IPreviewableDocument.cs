// Stand-in for the host's interop interface RT_ClientServerInterface.IPreviewableDocument.
namespace RT_ClientServerInterface
{
    public interface IPreviewableDocument
    {
        bool GenerateDocumentPreview(IPreviewImage previewImage);
    }
}
