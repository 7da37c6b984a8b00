// Stand-in for the host's Melnotro.Edp.UI.Controls.ScrollViewerWindowsFormsHost: a Windows Forms host that sits inside a WPF scroll viewer.
using System.Windows.Forms.Integration;

namespace Melnotro.Edp.UI.Controls
{
    public class ScrollViewerWindowsFormsHost : WindowsFormsHost
    {
    }
}
