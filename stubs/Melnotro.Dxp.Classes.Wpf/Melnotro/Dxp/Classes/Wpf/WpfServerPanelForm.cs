// Stand-in for the host's Melnotro.Dxp.Classes.Wpf.WpfServerPanelForm: the panel form that hosts a WPF element.
using System.Windows;

namespace Melnotro.Dxp.Classes.Wpf
{
    public class WpfServerPanelForm : DXP.ServerPanelForm
    {
        public WpfServerPanelForm(UIElement content)
        {
            WpfContent = content;
        }

        public UIElement WpfContent { get; }
    }
}
