// Stand-in for the host SDK's DXP.ServerPanelForm: the Windows Forms form a server panel shows.
namespace DXP
{
    public class ServerPanelForm : System.Windows.Forms.Form
    {
        /// <summary>WPF content hosted in the panel draws its text as the host's panels do.</summary>
        protected void SetRenderOptions(System.Windows.UIElement element)
        {
            System.Windows.Media.TextOptions.SetTextFormattingMode(element, System.Windows.Media.TextFormattingMode.Display);
        }
    }
}
