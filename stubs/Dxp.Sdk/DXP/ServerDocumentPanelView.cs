// Stand-in for the host SDK's DXP.ServerDocumentPanelView: a panel view that belongs to one server document.
using System;
using RT_ClientServerInterface;

namespace DXP
{
    public class ServerDocumentPanelView : IServerDocumentView, IDisposable
    {
        public ServerDocumentPanelView(ServerPanelForm argFrm, string argViewName, IServerDocument argOwnerDocument)
        {
            Frm = argFrm;
            ViewName = argViewName;
            OwnerDocument = argOwnerDocument;
        }

        public ServerPanelForm Frm { get; }

        public string ViewName { get; }

        public IServerDocument OwnerDocument { get; set; }

        public IServerDocument GetOwnerDocument() => OwnerDocument;

        public bool GetIsPanel() => true;

        public IntPtr GetHandle() => IntPtr.Zero;

        /// <summary>The host made or removed the window that holds the panel.</summary>
        public virtual void ParentWindowCreated()
        {
        }

        public virtual void ParentWindowDestroyed()
        {
        }

        public virtual void ReceiveNotification(INotification argNotification)
        {
        }

        public void SetFocus() => Frm?.Focus();

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Frm?.Dispose();
        }
    }
}
