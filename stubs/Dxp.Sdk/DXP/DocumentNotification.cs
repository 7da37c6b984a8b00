// Stand-in for the host SDK's DXP.DocumentNotification: a document notification a plug-in broadcasts or receives.
using RT_ClientServerInterface;

namespace DXP
{
    public class DocumentNotification : IDocumentNotification
    {
        private readonly int code;
        private readonly IServerDocument document;

        public DocumentNotification(int code, IServerDocument document)
        {
            this.code = code;
            this.document = document;
        }

        /// <summary>A notification about a document and one of its views; the view is not read here.</summary>
        public DocumentNotification(int code, IServerDocument document, IServerDocumentView view)
            : this(code, document)
        {
        }

        public DocumentNotification(int code, string documentPath)
        {
            this.code = code;
            DocumentPath = documentPath;
        }

        public string DocumentPath { get; }

        public int GetCode() => code;

        public IServerDocument GetServerDocument() => document;

        public string GetFileName() => DocumentPath ?? document?.GetFileName();
    }
}
