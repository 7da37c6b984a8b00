// Stand-in for the host SDK's DXP.ServerDocumentView: a view of a server document.
using RT_ClientServerInterface;

namespace DXP
{
    public class ServerDocumentView : IServerDocumentView
    {
        public ServerDocumentView(string argViewName, ServerDocument argOwnerDocument)
        {
            ViewName = argViewName;
            OwnerDocument = argOwnerDocument;
        }

        public string ViewName { get; }

        public ServerDocument OwnerDocument { get; }

        public IServerDocument GetOwnerDocument() => OwnerDocument;
    }
}
