using System.Windows.Controls;

namespace Melnotro.PCB.DocumentViews.Views
{
    /// <summary>
    /// Base of the PCB document panels.
    /// </summary>
    public class PcbPanelBase : UserControl
    {
    }
}
