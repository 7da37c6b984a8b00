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

        public bool GetIsPanel() => false;

        /// <summary>The window of the view; no window exists here.</summary>
        public System.IntPtr GetHandle() => System.IntPtr.Zero;

        /// <summary>The host focuses the view; no window exists here.</summary>
        public void SetFocus()
        {
        }

        /// <summary>The host hands a notification to the view; a plain view does nothing with it.</summary>
        public virtual void ReceiveNotification(INotification argNotification)
        {
        }

        /// <summary>The host asks a view which of its services (drag and drop, ...) it serves.</summary>
        public bool SupportsService(string argServiceName) => SupportsServiceImpl(argServiceName);

        protected virtual bool SupportsServiceImpl(string argServiceName) => false;
    }
}
