// Stand-in for the host's interop call IServerDocument.GetSnippetView: the view the document is shown in.
namespace RT_ClientServerInterface
{
    public static class ServerDocumentExtensions
    {
        public static IServerDocumentView GetSnippetView(this IServerDocument document) => document.GetCount() > 0 ? document.GetView(0) : null;
    }
}
