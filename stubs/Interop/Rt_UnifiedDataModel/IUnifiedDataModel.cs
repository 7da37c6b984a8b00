// Stand-in for the host's interop interface Rt_UnifiedDataModel.IUnifiedDataModel: a project's data model.
namespace Rt_UnifiedDataModel
{
    public interface IUnifiedDataModel
    {
        bool SupportsInterface(string handle, out object result);
        bool InDocumentLoading(string documentPath);
        bool SupportsDocument(string documentId, System.Guid interfaceId, out object document);
        void LoadDocumentByPath(string documentPath);
    }
}
