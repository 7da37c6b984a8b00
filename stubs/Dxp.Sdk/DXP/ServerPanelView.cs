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
    }
}
