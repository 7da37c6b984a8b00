// Stand-in for the host SDK's DXP.ServerPanelView: a server view that shows a panel form under a name and caption.
using RT_ClientServerInterface;

namespace DXP
{
    public class ServerPanelView : IServerView
    {
        public ServerPanelView(ServerPanelForm argFrm, string argViewName, string argCaption)
        {
            Form = argFrm;
            ViewName = argViewName;
            Caption = argCaption;
        }

        public ServerPanelForm Form { get; }

        public string ViewName { get; }

        public string Caption { get; }

        public bool GetIsPanel() => true;

        /// <summary>The host shows, hides and focuses the panel and hands it notifications.</summary>
        public void Show() => ShowImpl();

        public void Hide() => HideImpl();

        public void SetFocus() => SetFocusImpl();

        public void ReceiveNotification(INotification argNotification)
        {
            if (argNotification is ITypedNotification typedNotification)
                ReceiveNotificationImpl(typedNotification);
        }

        protected virtual void ShowImpl() => Form?.Show();

        protected virtual void HideImpl() => Form?.Hide();

        protected virtual void SetFocusImpl() => Form?.Focus();

        protected virtual void ReceiveNotificationImpl(ITypedNotification argNotification)
        {
        }
    }
}
