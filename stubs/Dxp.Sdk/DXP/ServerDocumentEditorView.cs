// Stand-in for the host SDK's DXP.ServerDocumentEditorView: a document view shown in an editor form.
namespace DXP
{
    public class ServerDocumentEditorView : ServerDocumentView
    {
        public ServerDocumentEditorView(ServerEditorForm argForm, string argViewName, ServerDocument argOwnerDocument)
            : base(argViewName, argOwnerDocument)
        {
            Frm = argForm;
        }

        public ServerDocumentEditorView(ServerEditorForm argForm, string argViewName, RT_ClientServerInterface.IServerDocument argOwnerDocument)
            : this(argForm, argViewName, argOwnerDocument as ServerDocument)
        {
        }

        public ServerEditorForm Frm { get; }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
