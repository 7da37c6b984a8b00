// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ToolTipTextBox: a text box editor.
using Melnotro.Controls.Wpf.Editors;

namespace Melnotro.Controls.Wpf
{
    public class ToolTipTextBox : System.Windows.Controls.TextBox, IEditor
    {
    }
}
