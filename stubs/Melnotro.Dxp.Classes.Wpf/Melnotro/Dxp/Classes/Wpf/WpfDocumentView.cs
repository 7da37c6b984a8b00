// Stand-in for the host's Melnotro.Dxp.Classes.Wpf.WpfDocumentView: a document's panel view that passes the host's notifications on.
using System;
using System.Collections.Generic;
using RT_ClientServerInterface;

namespace Melnotro.Dxp.Classes.Wpf
{
    public class WpfDocumentView : IDisposable
    {
        private readonly List<IServerViewNotificationHandler> handlers = new List<IServerViewNotificationHandler>();

        public WpfDocumentView(DXP.ServerPanelForm argFrm, string argViewName, IServerDocument argOwnerDocument, string argCaption = null)
        {
            Form = argFrm;
            ViewName = argViewName;
            OwnerDocument = argOwnerDocument;
            Caption = argCaption ?? argViewName;
        }

        public DXP.ServerPanelForm Form { get; }

        public string ViewName { get; }

        public IServerDocument OwnerDocument { get; }

        public string Caption { get; }

        protected void RegisterServerViewNotificationHandler(IServerViewNotificationHandler handler)
        {
            if (handler != null)
                handlers.Add(handler);
        }

        public void ReceiveNotification(INotification notification)
        {
            foreach (var handler in handlers)
                handler.ReceiveNotification(notification);
        }

        public void Dispose()
        {
            handlers.Clear();
        }
    }
}
