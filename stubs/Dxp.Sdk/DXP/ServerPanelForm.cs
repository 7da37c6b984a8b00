// Stand-in for the host SDK's DXP.ServerPanelForm: the Windows Forms form a server panel shows.
namespace DXP
{
    public class ServerPanelForm : System.Windows.Forms.Form
    {
    }
}
