// Stand-in for the host's Melnotro.Views.Common.BasePanel: the WPF base control of a document panel.
using System.Windows.Controls;

namespace Melnotro.Views.Common
{
    public class BasePanel : UserControl
    {
    }
}
